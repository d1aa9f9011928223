/*
 * Sets up the current mission when the scene loads: it reads the saved bridge and mission indices
 * from PlayerPrefs, takes that mission from the bridges table and switches the scene to a truck
 * driving setup or a crane construction setup. It then activates the mission's objects, fills the
 * medal time texts and shows the pieces of other bridges whose last mission has a saved medal key.
 * Keys have the form Medal_Bridgeid=<b>Missionid=<m>, and HaveNextMission only advances the saved
 * MissionIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MissionManager : MonoBehaviour {

	private static MissionManager _instance;

	public static MissionManager Instance
	{
		get{
			// Finds the scene's MissionManager on first access and caches it; returns null if the
			// scene has none.
			if(_instance == null) { _instance = FindObjectOfType<MissionManager>(); }
			return _instance;
		}
	}


	[Header("Missions")]
		public Bridges[] bridges;
		public Mission CurrentMission;
			[Serializable]
			public class Bridges
			{
				public string name;
				public Mission[] mission;
			}
	[Header("Vehicles")]
		public GameObject Truck;
		public GameObject Crane;
		public RCCCarCamera RccCarCamera;
		public PointToTarget pointToTarget;
	[Header("Stuff")]
		public GameObject TargetPointer;
		public int BridgeIndex;
		public int MissionIndex;
		public int CurrentMedal;
		public bool LastMission;
		public Text[] MedalTimes;

		[Header("ConstructedBridges")]
		public ConstructedBridges[] constructedBridges;
			[Serializable]
			public class ConstructedBridges
			{
				public string name;
				public GameObject[] Pieces;
			}


	void SetDrivingMission()
    {
		// Integer Random.Range excludes its maximum, so rnd runs from 0 to StartPoints.Length - 1.
		int rnd  = UnityEngine.Random.Range(0,CurrentMission.drivingMission.StartPoints.Length);
		
		// A mission-specific vehicle replaces Truck, and the camera and pointer are re-targeted so
		// they follow that vehicle instead.
		if (CurrentMission.drivingMission.CustomVehicle != null)
		{
			Truck = CurrentMission.drivingMission.CustomVehicle;
			RccCarCamera.transform.SetParent(Truck.gameObject.transform);

			RccCarCamera.playerCar = Truck.transform;
			pointToTarget.Truck = Truck.transform;
		}

		Truck.transform.position = CurrentMission.drivingMission.StartPoints[rnd].position;
		Truck.transform.rotation = CurrentMission.drivingMission.StartPoints[rnd].rotation;

		TargetPointer.SetActive(true);
		TargetPointer.transform.position = CurrentMission.drivingMission.CheckPoints[0].position;

		Truck.SetActive(true);
		GameManager.Instance.TruckGUI.SetActive(true);
		GameManager.Instance.TruckArrowGUI.SetActive(true);

		Crane.SetActive(false);
		GameManager.Instance.CraneGUI.SetActive(false);
		
		
	}

	void SetConstructionMission(){
		Crane.transform.position = CurrentMission.constructionMission.CraneSpawnPoint.position;
		Crane.transform.rotation = CurrentMission.constructionMission.CraneSpawnPoint.rotation;

		ConstructionManager.Instance.SetNewPart();

		Truck.SetActive(false);
		GameManager.Instance.TruckGUI.SetActive(false);
		GameManager.Instance.TruckArrowGUI.SetActive(false);

		Crane.SetActive(true);
		GameManager.Instance.CraneGUI.SetActive(true);
	}

	void ActivateObjects(){
		for(int i=0;i<CurrentMission.activateTheseObjects.Length;i++){
			CurrentMission.activateTheseObjects[i].SetActive(true);
		}
		if(CurrentMission.MissionInfoText != null){
			CurrentMission.MissionInfoText.SetActive(true);
			MedalTimes[0].text = intTimeToText(CurrentMission.GoldTime);
			MedalTimes[1].text = intTimeToText(CurrentMission.SilverTime);
			MedalTimes[2].text = intTimeToText(CurrentMission.SilverTime);
		} else {
			Debug.LogError("No Mission Info Text. So sad. So bad.");
		}
	}
	//121 saniyeyi  2:01 e çevirir
	string intTimeToText(float seconds){
		int sureSn = (int) seconds % 60; 
		int sureDk =  (int) seconds / 60; 
		// Seconds under 10 get a leading zero, so 65 seconds becomes 1:05 rather than 1:5.
		if(sureSn > 9){
			return sureDk + ":" + sureSn; 
		} else {
			return sureDk + ":0" + sureSn; 
		}
	}

	void ActivateConstructedBridges(){
		for(int i=0;i<constructedBridges.Length;i++ ){
			//If this is not current bridge AND player passed on this bridge before.
			if(i != BridgeIndex && PlayerPrefs.HasKey("Medal_Bridgeid="+i+"Missionid="+(bridges[i].mission.Length -1)) ){
				for(int j=0;j<constructedBridges[i].Pieces.Length;j++){
					constructedBridges[i].Pieces[j].SetActive(true);
				}
			}
		}

	}

	void SetMission(){
		// With nothing saved, play starts at bridge 0, mission 1, and CurrentMedal reads as 0.
		BridgeIndex =  PlayerPrefs.GetInt("BridgeIndex",0);
		MissionIndex =  PlayerPrefs.GetInt("MissionIndex",1);
		CurrentMedal = PlayerPrefs.GetInt("Medal_Bridgeid="+BridgeIndex+"Missionid="+MissionIndex,0);
		CurrentMission = bridges[BridgeIndex].mission[MissionIndex];
		// Marks the last entry of the bridge's array: with 4 missions, index 3 sets LastMission.
		if(MissionIndex >= bridges[BridgeIndex].mission.Length - 1){ LastMission = true; }
		if(CurrentMission.missionType == Mission.MissionType.construction){
			SetConstructionMission();
		} else if (CurrentMission.missionType == Mission.MissionType.driving){
			SetDrivingMission();
		}
		ActivateObjects();
		ActivateConstructedBridges();
	}

	public bool HaveNextMission(){
		// The in-memory MissionIndex stays unchanged; the saved value is used only when SetMission
		// runs again in Awake.
		if(MissionIndex < bridges[BridgeIndex].mission.Length - 1)
		{
			PlayerPrefs.SetInt("MissionIndex",MissionIndex + 1);
			return true;
		} 
		else 
		{
			return false; //baska görev yok.
		}
	}

	void SpawnNewBridgePiece(){

	}

	void SetAlreadyConstructedBridges(){

	}

	/// <summary>
	/// Setup runs in Awake, so scene objects see CurrentMission already set when their Start
	/// methods run.
	/// </summary>
	void Awake(){
		SetMission();
	}
}
