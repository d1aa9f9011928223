using UnityEngine;

public class Tros : MonoBehaviour {
	public Transform Hook;
	public Transform HookBase;
	public float ScaleCoeff;
	float HookBaseY;
	Transform tr;
	// Use this for initialization
	void Start () {
		tr = transform;
		HookBaseY = HookBase.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		HookBaseY = HookBase.transform.position.y;
		// Z scale follows the hook's drop: a drop of 10 with ScaleCoeff 0.5 gives 5.
		tr.localScale = new Vector3(.4f,.4f,(HookBaseY - Hook.position.y)*ScaleCoeff);
	}
}
