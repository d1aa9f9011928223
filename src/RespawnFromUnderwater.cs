/*
 * Keeps an object above water: each frame it is below WaterHeight, it moves 5 units above the
 * nearest WP waypoint, with waypoints collected once at Start.
 */
using UnityEngine;

public class RespawnFromUnderwater : MonoBehaviour {

	Transform[] wps;
	float WaterHeight = 43.5f;

	// Use this for initialization
	void Start () {
		WP[] foundWPs = FindObjectsOfType<WP>();
		wps = new Transform[foundWPs.Length];
		for(int i=0; i<foundWPs.Length; i++){
			wps[i] = foundWPs[i].transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.y < WaterHeight){
			RespawnAtNearestWP();
		}
	}

	void RespawnAtNearestWP(){
		int nearestIndex = 0;
		float nearestDistance = 10000000;
		float dist;
		
		for(int i=0; i<wps.Length; i++){
			// Squared distances rank points the same as real distances while skipping a square
			// root.
			dist = (transform.position - wps[i].position).sqrMagnitude;
			if(dist < nearestDistance){
				nearestDistance = dist;
				nearestIndex = i;
			}
		}
		
		transform.position = wps[nearestIndex].position + Vector3.up * 5;
	}
	
}
