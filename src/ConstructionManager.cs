using UnityEngine;

/// <summary>
/// Runs a construction mission: the mission's BridgeParts stand hidden in their final places, and a
/// copy of each in turn comes to PartsSpawnPoint for the crane to carry there.
/// </summary>
public class ConstructionManager : MonoBehaviour
{
    private static ConstructionManager _instance;

    public float PlaceDistance = 1f;
    int partIndex;
    GameObject carriedPart;

    public static ConstructionManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ConstructionManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Brings the next part, or wins the mission when none is left.
    /// </summary>
    public void SetNewPart()
    {
        Mission.ConstructionMission mission = MissionManager.Instance.CurrentMission.constructionMission;
        if (partIndex >= mission.BridgeParts.Length)
        {
            GameManager.Instance.Win();
            return;
        }
        carriedPart = Instantiate(mission.BridgeParts[partIndex]);
        carriedPart.transform.position = mission.PartsSpawnPoint.position;
        carriedPart.transform.rotation = mission.PartsSpawnPoint.rotation;
        carriedPart.SetActive(true);
    }

    void Update()
    {
        if (carriedPart == null)
        {
            return;
        }
        GameObject part = MissionManager.Instance.CurrentMission.constructionMission.BridgeParts[partIndex];
        // Within PlaceDistance of its place the part stands there and the copy goes.
        if (Vector3.Distance(carriedPart.transform.position, part.transform.position) < PlaceDistance)
        {
            part.SetActive(true);
            Destroy(carriedPart);
            partIndex++;
            GameManager.Instance.GiveRewardForPiecePlaced();
            SetNewPart();
        }
    }
}
