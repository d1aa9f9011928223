/*
 * A waypoint with next and previous links; RespawnFromUnderwater gathers all WP objects as respawn
 * points.
 */
using UnityEngine;
using System.Collections.Generic;

public class WP : MonoBehaviour {
	public List<Transform> next_wps;
	public Transform[] prev_wps;

	void OnDrawGizmos(){
		foreach(Transform wp in next_wps){
			if(wp != null){
				Gizmos.color = Color.green;

			}
		}
	}
}
