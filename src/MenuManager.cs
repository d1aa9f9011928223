/*
 * Drives the main menu: vehicle upgrades, colours, bridge purchases and mission selection, all
 * persisted in PlayerPrefs under keys such as "upgradeid=", "ColorBought_id=", "BridgeBoughtid=",
 * "BridgeIndex" and "money". Start subscribes to GBNHZinit's load callback, which hides the
 * loading window, and opens the shop when the level scene left the shopBool flag. It then seeds a
 * first-run save, loads medals and redraws. Each button handler rereads money from PlayerPrefs
 * before comparing prices, changes the saved state, then redraws the affected panels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    private const int ColorCost = 750;
    static MenuManager _instance;

    public GameObject windowPlay;
    public GameObject windowShop;
    public GameObject loadingWindow;
    [Header("Universal stuff")]
    public Text MoneyText;
    public int money;
    [Header("Vehicles Shop")]
    //Bars
    public Image[] Bars;
    public GameObject[] ButtonBuyUpgrades;
    public GameObject[] UpgradeCostIcon;
    public Text[] UpgradeCostText;
    int BarsTotal = 8;
    /// <summary>
    /// The next upgrade's price is UpgradeCosts at the current level: a part at level 3 costs 500.
    /// </summary>
    int[] UpgradeCosts = { 150, 250, 350, 500, 700, 950,1250, 1650, 2100 };
    static int UpgradeCounter = 0;

    [Header("____________")]
    public GameObject[] ButtonBuyColor;
    public RectTransform[] ColorMarks;

    [Header("Map")]
    public BridgeSprites[] bridgeSprites;
    public Image[] BridgeMedals;
    /// <summary>
    /// Bridge prices by index; bridge 0 costs nothing, and FirstRun already marks it owned.
    /// </summary>
    int[] BridgeCosts = { 0, 500, 600, 700, 800, 850, 900, 950, 1000 };
    [System.Serializable]
    public class Medals
    {
        public int[] MedalsInMission;
    }
    [Header("Medals")]
    public Medals[] medals;
    public Sprite[] medalSprites;

    [Header("Level Panels")]
    public GameObject MapPanel;
    public GameObject[] LevelPanels;

    public GameObject MoneyPanel;
    public int ADSReward = 300;

    public static MenuManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MenuManager>();
            }
            return _instance;
        }
    }

    private void FirstRun()
    {
        // Runs once per save: owns bridge 0 and selects it as the current bridge.
        if (!PlayerPrefs.HasKey("FirstRun"))
        {
            PlayerPrefs.SetInt("FirstRun", 1);
            PlayerPrefs.SetInt("BridgeBoughtid=0", 1);
            PlayerPrefs.SetInt("BridgeIndex", 0);
        }
    }

    private void Start()
    {

        // Removed again in OnDestroy so the callback is not kept for a destroyed menu.
        GBNHZinit.AddOnLoadListener(this.OnLoad);

        // Set by GameManager.BTN_NextLevel and cleared here, so only the next menu load opens the
        // shop.
        if (PlayerPrefs.GetInt("shopBool") == 1)
        {

            windowPlay.SetActive(false);
            windowShop.SetActive(true);
            PlayerPrefs.SetInt("shopBool", 0);
        }

        // The level scene starts with time frozen and BTN_NextLevel leaves it so, so the menu
        // restores normal speed.
        Time.timeScale = 1;
        FirstRun();
        FillMedalsArray();
        UpdateEverything();
    }

    void OnLoad(bool ok)
    {
        loadingWindow.SetActive(false);
    }

    private void OnDestroy()
    {
        GBNHZinit.RemoveOnLoadListener(this.OnLoad);
    }


    void UpdateEverything()
    {
        UpdateMoney(0);

        UpdateVehiclesShop();
        UpdateVehiclesColor();
        UpdateMap();
    }

    void UpdateVehiclesShop()
    {
        //Update Bars fillings
        for (int i = 0; i < Bars.Length; i++)
        {
            int currentValue = PlayerPrefs.GetInt("upgradeid=" + i, 0);
            // With BarsTotal 8, level 4 fills half a bar.
            Bars[i].fillAmount = (float)currentValue / BarsTotal;

            // A maxed part hides both its buy button and its cost icon; otherwise the button shows
            // only when money covers the price.
            if (currentValue < BarsTotal)
            {
                UpgradeCostText[i].text = UpgradeCosts[currentValue].ToString();
                if (money < UpgradeCosts[currentValue])
                {
                    ButtonBuyUpgrades[i].SetActive(false);
                }
                else
                {
                    ButtonBuyUpgrades[i].SetActive(true);
                }
            }
            else
            {
                ButtonBuyUpgrades[i].SetActive(false);
                UpgradeCostIcon[i].SetActive(false);
            }
        }
    }



    void UpdateVehiclesColor()
    {
        for (int i = 0; i < ButtonBuyColor.Length; i++)
        {
            // Any stored value under the key counts as bought and hides that colour's buy button.
            if (PlayerPrefs.HasKey("ColorBought_id=" + i))
            {
                ButtonBuyColor[i].SetActive(false);
            }
        }

        //Update ColorMark

        for (int i = 0; i < ColorMarks.Length; i++)
        {
            // Colour buttons come in groups of four per vehicle, so vehicle 1 with colour 2
            // selected uses button 6; the mark moves under that button's parent and is centred.
            ColorMarks[i].SetParent(ButtonBuyColor[i * 4 + PlayerPrefs.GetInt("selectedcolor_vehicle_id=" + i, 0)].GetComponent<Transform>().parent);
            ColorMarks[i].anchoredPosition = Vector3.zero;
        }


        // Every ColorizeVehicle in the scene reapplies its colours after the selection changes.
        ColorizeVehicle[] vehs = FindObjectsOfType<ColorizeVehicle>();
        foreach (var v in vehs)
        {
            v.SetColors();
        }

    }

    void UpdateMap()
    {
        for (int i = 0; i < bridgeSprites.Length; i++)
        {
            // Unowned bridges show CanBuy or CantBuy according to their price; owned ones show
            // Chosen for the saved BridgeIndex and Available otherwise.
            if (PlayerPrefs.GetInt("BridgeBoughtid=" + i, 0) == 0)
            {
                if (money >= BridgeCosts[i])
                {
                    bridgeSprites[i].SetStatus(BridgeSprites.BridgeStatus.CanBuy);
                }
                else
                {
                    bridgeSprites[i].SetStatus(BridgeSprites.BridgeStatus.CantBuy);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("BridgeIndex", 0) == i)
                {
                    bridgeSprites[i].SetStatus(BridgeSprites.BridgeStatus.Chosen);
                }
                else
                {
                    bridgeSprites[i].SetStatus(BridgeSprites.BridgeStatus.Available);
                }
            }
        }
    }

    public void UpdateMoney(int amount)
    {
        // Reloads from PlayerPrefs before adding, since other screens change the saved money; an
        // amount of 0 only refreshes the field and the label.
        money = PlayerPrefs.GetInt("money", 0);
        money += amount;
        MoneyText.text = money.ToString();
        PlayerPrefs.SetInt("money", money);
    }

    void FillMedalsArray()
    {
        int minMedal = 0;
        for (int i = 0; i < medals.Length; i++)
        {
            for (int j = 0; j < medals[i].MedalsInMission.Length; j++)
            {
                medals[i].MedalsInMission[j] = PlayerPrefs.GetInt("Medal_Bridgeid=" + i + "Missionid=" + j, 0);
            }
            // A bridge's medal is its worst mission medal: {3,2,3} shows medalSprites[1], and any
            // mission at 0 hides it.
            minMedal = Mathf.Min(medals[i].MedalsInMission);
            if (minMedal > 0)
            {
                BridgeMedals[i].gameObject.SetActive(true);
                BridgeMedals[i].sprite = medalSprites[minMedal - 1];
            }
            else
            {

                BridgeMedals[i].gameObject.SetActive(false);
            }
        }
    }


    public void GiveStandartReward()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Gold Earned");
        // Adds ADSReward, 300 by default, and redraws so newly affordable upgrades and bridges
        // show as buyable.
        UpdateMoney(ADSReward);
        UpdateEverything();
    }

    #region BUTTONS
    public void BTN_TryToBuyUpgrade(int id)
    {
        // The garage changes the saved money too, so it is read again before it is compared.
        UpdateMoney(0);
        int currentVal = PlayerPrefs.GetInt("upgradeid=" + id, 0);
        LANRIDORFlurry.Instance.pSetEventKeyVal("Tap buy upgrade", id.ToString());

        if (money >= UpgradeCosts[currentVal])
        {
            GBNHZshow.Instance.Show("upgrade");
            LANRIDORFlurry.Instance.pSetEventKeyVal("Upgrade purchased", id.ToString());
            // The level is saved before charging, and the price comes from currentVal, the level
            // before this purchase.
            PlayerPrefs.SetInt("upgradeid=" + id, currentVal + 1);
            UpdateMoney(-UpgradeCosts[currentVal]);
        }
        UpdateEverything();
    }

    public void BTN_TryToBuyBridge(int id)
    {
        // An unowned bridge is bought when the money covers its cost; an owned one is then opened.
        UpdateMoney(0);
        if (!PlayerPrefs.HasKey("BridgeBoughtid=" + id) && money >= BridgeCosts[id])
        {
            UpdateMoney(-BridgeCosts[id]);
            PlayerPrefs.SetInt("BridgeBoughtid=" + id, 1);
        }
        // Checked again after a purchase, so buying a bridge opens its level select at once; a
        // bridge that is neither owned nor affordable changes nothing.
        if (PlayerPrefs.HasKey("BridgeBoughtid=" + id))
        {
            PlayerPrefs.SetInt("BridgeIndex", id);
            BTN_ToTheLevelSelect();
            MapPanel.SetActive(false);
        }

        UpdateEverything();
    }

    public void BTN_ToTheLevelSelect()
    {
        int bridgeIndex = PlayerPrefs.GetInt("BridgeIndex", 0);

        MoneyPanel.SetActive(false);
        // LevelPanels is indexed by bridge, so it needs a panel for every saved bridge index.
        LevelPanels[bridgeIndex].SetActive(true);
    }

    public void BTN_SelectLevel(int id)
    {
        PlayerPrefs.SetInt("MissionIndex", id);
        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Start level MM", PlayerPrefs.GetInt("BridgeIndex").ToString(), id.ToString());
        SceneManager.LoadScene(1);
    }
    #endregion

    #region COLORS

    public void BTN_ColorizeWhite(Image img)
    {
        img.color = Color.white;
    }

    public void BTN_ColorizeGrey(Image img)
    {
        img.color = Color.grey;
    }

    public void BTN_BuyColor(int index)
    {
        UpdateMoney(0);
        // Charges 750 and records "ColorBought_id=" for the index; selecting the colour is done by
        // a separate button.
        if (money >= ColorCost)
        {   
            GBNHZshow.Instance.Show("buyitem");
            UpdateMoney(-ColorCost);
            PlayerPrefs.SetInt("ColorBought_id=" + index, 1);
        }
        UpdateVehiclesColor();
    }

    public void BTN_SelectColor(int index)
    {
        // The index packs four colours per vehicle: index 9 selects colour 1 of vehicle 2.
        int vehicle = index / 4;

        PlayerPrefs.SetInt("selectedcolor_vehicle_id=" + vehicle,  (index % 4));
        UpdateVehiclesColor();
    }
    #endregion
}
