/*
 * Sets a Car's inBrakeZone flag while its collider is inside this trigger and clears it on exit.
 */
using UnityEngine;

public class breakzone : MonoBehaviour {
	void OnTriggerEnter(Collider coll){
		
		if (coll.GetComponent<Car>()){
			coll.GetComponent<Car>().inBrakeZone=true;
		}
	}
	void OnTriggerExit(Collider coll){
		if (coll.GetComponent<Car>()){
			coll.GetComponent<Car>().inBrakeZone=false;
		}
	}
}
