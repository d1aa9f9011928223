/*
 * Runs a vehicle colour shop in which each vehicle's colours are bought and selected through
 * PlayerPrefs keys built from the current vehicle and colour index. Buttons change the vehicle or
 * buy or select a colour, and every change ends in UpdateShop. UpdateShop rebuilds the shown
 * model, the lock icons, the selection frame and the money label from those saved values. Money is
 * read and written under the same "money" key that the other screens use.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuECS : MonoBehaviour {
    const int ColorCost = 300;

    [System.Serializable]
    public class Vehicle
    {
        public string Name;
        public GameObject model;
        public Renderer rend;
        public int MaterialIndex;
        public Material[] availableMaterials;
        public Color[] colors;
    }
    public GameObject ButtonPreviousVehicle;
    public GameObject ButtonNextVehicle;
    public Text MoneyText;
    public Image[] ButtonColor;
    public GameObject[] ColorLocks;
    public GameObject RamkaSelectedColor;
    int LastOpenLevel;
    public GameObject ButtonBuyLevel;

    public int CurrentVehicle;


    public Vehicle[] Vehicles;

    // Use this for initialization
    void Start() 
    {
        // Only on a save with no money key: colour 0 is made owned for every vehicle, matching the
        // selected colour 0 that a missing key reads as.
        if (!PlayerPrefs.HasKey("money"))
        {
            for (int i = 0; i < Vehicles.Length; i++)
            {
                PlayerPrefs.SetInt("colorbought_vehicle_id=" + i + "_color_id=" + 0, 1);
            }
        }

        UpdateShop();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            PlayerPrefs.DeleteAll();
            Debug.Log("Delete player prefs");
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            UpdateMoney(1000);
            Debug.Log("Progress=" + PlayerPrefs.GetInt("progress"));
        }
    }


    public void BTN_ChangeVehicle(int delta)
    {
        // With three vehicles, index 2 plus 1 stays at 2 and index 0 minus 1 stays at 0.
        CurrentVehicle = Mathf.Clamp(CurrentVehicle + delta, 0, Vehicles.Length-1);
        UpdateShop();
    }

    public void BTN_BuyOrSelectColor(int index)
    {
        string name = "colorbought_vehicle_id=" + CurrentVehicle + "_color_id=" + index;
        // An owned colour is selected; an unowned one is only bought for 300 when affordable, and
        // a second tap selects it.
        if (PlayerPrefs.GetInt(name) == 1)
        {
            PlayerPrefs.SetInt("selectedcolor_vehicle_id=" + CurrentVehicle, index);
        }
        else
        {
            int money = PlayerPrefs.GetInt("money");
            if(money >= ColorCost)
            {
                UpdateMoney(-ColorCost);
                PlayerPrefs.SetInt(name, 1);
            }
        }
        UpdateShop();
    }

    void UpdateShop()
    {  
        // Both buttons are set on every update: previous hides at the first vehicle, next at the last.
        if (CurrentVehicle == 0) ButtonPreviousVehicle.SetActive(false);
        else
        {
            ButtonPreviousVehicle.SetActive(true);
        }
        if (CurrentVehicle == Vehicles.Length - 1) ButtonNextVehicle.SetActive(false);
        else ButtonNextVehicle.SetActive(true);


        for (int i=0; i<Vehicles.Length; i++)
        {
            if(i == CurrentVehicle)
            {
                //Work on model, then activate
                Vehicles[i].model.SetActive(true);

                // Copies the renderer's current materials but puts the selected colour's material
                // in the MaterialIndex slot, then assigns the whole array back.
                Material[] mats = new Material[Vehicles[i].rend.materials.Length];
                for (int j=0; j<mats.Length; j++)
                {
                    if(j == Vehicles[i].MaterialIndex)
                    {
                        mats[j] = Vehicles[i].availableMaterials[  PlayerPrefs.GetInt("selectedcolor_vehicle_id=" + CurrentVehicle) ];
                    }
                    else
                    {
                        mats[j] = Vehicles[i].rend.materials[j];
                    }

                }

                Vehicles[i].rend.sharedMaterials = mats;
            }
            else Vehicles[i].model.SetActive(false);
        }
        // Activate color locks
        for(int i=0; i<ColorLocks.Length; i++)
        {
            string name = "colorbought_vehicle_id=" + CurrentVehicle + "_color_id=" + i;
            if (PlayerPrefs.GetInt(name) == 1)
            {
                ColorLocks[i].SetActive(false);
            }
            else
            {
                ColorLocks[i].SetActive(true);
            }
            // ButtonColor and the vehicle's colors are indexed like ColorLocks, so each needs at
            // least ColorLocks.Length entries.
            ButtonColor[i].color = Vehicles[CurrentVehicle].colors[i];
        }



        int ColorOfVehicle = PlayerPrefs.GetInt("selectedcolor_vehicle_id=" + CurrentVehicle);

        // Moves the selection frame onto the lock of the selected colour.
        RamkaSelectedColor.transform.position = ColorLocks[ColorOfVehicle].transform.position;

        UpdateMoney();
    }

 

    public void UpdateMoney()
    {
        UpdateMoney(0);
    }

    public void UpdateMoney(int MoneyAmount)
    {
        int iAmount = PlayerPrefs.GetInt("money");
         // Negative amounts spend: 1000 saved plus -300 leaves 700, which is saved and shown at
         // once.
         iAmount += MoneyAmount;
        PlayerPrefs.SetInt("money", iAmount);
        MoneyText.text = iAmount.ToString();
    }
}
