/*
 * Shows the time since level load as minutes and zero-padded seconds, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class UITimer : MonoBehaviour {



	public Text MinutesText;
	public Text SecondsText;
	int Seconds;
	int Minutes;

	// Update is called once per frame
	void Update () {
		// The cast binds before %, so 75.4 seconds gives 15 here and 1 minute below.
		Seconds =  (int) Time.timeSinceLevelLoad % 60;
		if(Seconds>9)
		{
			SecondsText.text = Seconds.ToString();
		} else {
			SecondsText.text = "0" + Seconds;
		}
		Minutes =  (int) Time.timeSinceLevelLoad / 60;
		MinutesText.text = Minutes.ToString();
		
	}
}
