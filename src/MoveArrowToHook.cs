using UnityEngine;

public class MoveArrowToHook : MonoBehaviour {
	public Transform MoveHere;
	// Use this for initialization
	void Start () {
		// SetParent keeps the world position. After that, the arrow follows MoveHere.
		transform.SetParent(MoveHere);
	}
	
}
