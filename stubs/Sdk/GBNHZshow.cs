// Stand-in for the ad network's placements: shows no ad and logs the placement.
using UnityEngine;

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void Show(string placement) { Debug.Log("Ad placement: " + placement); }
}
