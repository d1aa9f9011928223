// Stand-in for the analytics SDK: logs each event with its values.
using UnityEngine;

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

    public void pSetEventStr(string eventName) { Debug.Log("Analytics: " + eventName); }
    public void pSetEventKeyVal(string eventName, string value) { Debug.Log("Analytics: " + eventName + " " + value); }
    public void pSetEventNameKeyVal(string eventName, string key, string value) { Debug.Log("Analytics: " + eventName + " " + key + " " + value); }
}
