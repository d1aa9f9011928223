using UnityEngine;

/// <summary>
/// Keeps this object facing a fixed world direction whatever its parent does.
/// </summary>
public class LookAtterAxisGlobal : MonoBehaviour {

    public Vector3 GlobalAxis;
    Transform tr;
    // Use this for initialization
    void Start()
    {
        tr = transform;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Looking at position plus the axis points forward along GlobalAxis in world space.
        transform.LookAt(tr.position + GlobalAxis);
    }
}
