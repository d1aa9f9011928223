/*
 * When shown, each mission button of the saved bridge is set up: missions with a saved medal show
 * its sprite and are playable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LevelPanel : MonoBehaviour {

	public Button[] MyMissions;
	public GameObject[] MyMedals;
	int BridgeIndex;

	int LastOpenLevel;
	int Medal;
	void OnEnable () {
		LastOpenLevel = -1;
		BridgeIndex = PlayerPrefs.GetInt("BridgeIndex");
		for(int i=0;i<MyMissions.Length;i++){
				Medal = PlayerPrefs.GetInt("Medal_Bridgeid="+BridgeIndex+"Missionid="+i,0);
				if(Medal > 0)
				{
					LastOpenLevel = i;
					MyMedals[i].SetActive(true);
					MyMedals[i].GetComponent<Image>().sprite = MenuManager.Instance.medalSprites[Medal -1];
					MyMissions[i].interactable = true;
				}else{
					MyMedals[i].SetActive(false);
					// A mission without a medal unlocks only if the one before it has one;
					// LastOpenLevel starts at -1, so mission 0 is always unlocked.
					if(LastOpenLevel == i-1){
						MyMissions[i].interactable = true;
					}else{
						MyMissions[i].interactable = false;					
					}
				}
			}
	}
}
