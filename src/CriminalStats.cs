using UnityEngine;

/// <summary>
/// Holds the car model, colour and MyTube for other components, with no logic of its own.
/// </summary>
public class CriminalStats : MonoBehaviour
{
    public string CarModel;
	public string CarColor;
	public GameObject MyTube;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
