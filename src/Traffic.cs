using UnityEngine;

/// <summary>
/// The level's traffic: bots measure their distance from CamTrans and are replaced through SpawnRandomNPC.
/// </summary>
public class Traffic : MonoBehaviour
{
    public static Traffic instance;

    public Transform CamTrans;
    public GameObject[] NPCPrefabs;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Puts a copy of a random NPC prefab at a random waypoint, which becomes its current_wp.
    /// </summary>
    public void SpawnRandomNPC()
    {
        WP[] wps = FindObjectsOfType<WP>();
        Transform wp = wps[Random.Range(0, wps.Length)].transform;
        GameObject npc = Instantiate(NPCPrefabs[Random.Range(0, NPCPrefabs.Length)]);
        npc.transform.position = wp.position;
        npc.GetComponent<Car>().current_wp = wp;
    }
}
