/*
 * Holds one public integer, Bonuzzz, and defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;


public class LANRIDORMenu : MonoBehaviour{

	public int Bonuzzz;
}
