using UnityEngine;

public class PointToTarget : MonoBehaviour {
	public Transform target;
	public Transform Truck;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Faces along the truck-to-target direction every frame. Both Transforms must be assigned.
		transform.rotation = Quaternion.LookRotation(target.position - Truck.position);
	}
}
