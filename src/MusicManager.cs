/*
 * At start, activates one randomly chosen GameObject from MusicSources and keeps it in
 * musicSource.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	


	public GameObject[] MusicSources;
	public GameObject musicSource;
	// Use this for initialization
	void Start () {
		musicSource = MusicSources[UnityEngine.Random.Range(0,MusicSources.Length)];
		musicSource.SetActive(true);
	}
	
}
