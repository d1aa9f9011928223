using UnityEngine;

public class SetHookPointer : MonoBehaviour {
	public GameObject HookPointer;
	RaycastHit hit;
	public LayerMask TerrainOnly;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Downward 200-unit cast on TerrainOnly. On a miss, the pointer stays where it was.
		if (Physics.Raycast (transform.position, -Vector3.up, out hit, 200,TerrainOnly)) 
		{ 
			HookPointer.transform.position = hit.point;
		}
	}
}
