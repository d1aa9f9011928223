/*
 * On Awake, instantiates one copy of each prefab in the array, in order.
 */
using UnityEngine;

public class initiate : MonoBehaviour {
	public GameObject[] prefab;
	
	void Awake () {
		for (int i = 0; i < prefab.Length; i++)
			 Instantiate (prefab[i]);
		
	}
	
}
