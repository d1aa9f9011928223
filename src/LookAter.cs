using UnityEngine;

/// <summary>
/// Turns this object to face Target every frame after movement.
/// </summary>
public class LookAter : MonoBehaviour
{

    public Transform Target;
    Transform tr;
    // Use this for initialization
    void Start()
    {
        tr = transform;
    }

    // Update is called once per frame
    void LateUpdate()
    {

        // LateUpdate runs after the target has moved this frame, avoiding a one-frame lag.
        tr.LookAt(Target);
    }
}
