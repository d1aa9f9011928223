/*
 * Holds a mission's setup: missionType picks whether the driving or the construction references
 * apply, and GameManager reads PieceMultiplier and the medal times.
 */
using UnityEngine;


public class Mission : MonoBehaviour
{

    public MissionType missionType;

    public enum MissionType { driving = 0, construction = 1 }
    //driving mission references
    [System.Serializable]
    public class DrivingMission
    {
        public GameObject CustomVehicle;
        public Transform[] StartPoints;
        public Transform[] CheckPoints;

        public GameObject Cargo;
    }
    public DrivingMission drivingMission;
    //construction mission references
    [System.Serializable]
    public class ConstructionMission
    {
        public Transform CraneSpawnPoint;
        public GameObject[] BridgeParts;
        public Transform PartsSpawnPoint;
        public int PieceMultiplier = 1;
    }
    public ConstructionMission constructionMission;


    public GameObject[] activateTheseObjects;

    public GameObject MissionInfoText;

    /// <summary>
    /// Seconds from level start: winning within GoldTime grades 3, within SilverTime 2, otherwise
    /// 1.
    /// </summary>
    public float GoldTime = 180;
    public float SilverTime = 270;
}
