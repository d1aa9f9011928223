using UnityEngine;

/// <summary>
/// On MissionManager's TargetPointer: the mission's truck entering its trigger wins the driving mission once.
/// </summary>
public class TargetReached : MonoBehaviour
{
    bool reached;

    void OnTriggerEnter(Collider other)
    {
        if (!reached && other.gameObject == MissionManager.Instance.Truck)
        {
            reached = true;
            GameManager.Instance.Win();
        }
    }
}
