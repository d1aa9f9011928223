/*
 * Runs the in-level money, reward and medal flow, keeping money in a field mirrored to the "money"
 * PlayerPrefs key. Start freezes time, loads the saved money and records the start time that Win
 * later measures against. Win pays the reward for the mission type, grades a medal from the
 * elapsed time, saves medal and money, and shows the win panel. On a mission flagged last, Win
 * instead unlocks the next bridge and starts the final camera flight, which clears the flag and
 * calls Win again eight seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;

    public GameObject timerWindow;

    [Header("UI Panels")]
    public GameObject WinPanel;
    public GameObject TruckGUI;
    public GameObject TruckArrowGUI;
    public GameObject CraneGUI;
    public GameObject CommonGUI;
    [Header("Common GUI")]
    public UnityEngine.UI.Text moneyText;

    [Header("WinPanel")]
    public UnityEngine.UI.Text moneyTextReward;
    public UnityEngine.UI.Text moneyTextTotal;
    public GameObject[] Medals;

    [Header("Money balance")]
    public int DriveReward = 100;
    public int OnePieceReward = 25;
    public int ConstructingReward;
    public int FinalReward;
    int money;
    [Header("Other")]
    public GameObject CameraFinal;
    static int ADSCounter = 0;
    public GameObject FlyingTextCraneReward;
    private float gameStartTimer;

    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    public void CameraFinalFlight()
    {
        CraneGUI.SetActive(false);
        MissionManager.Instance.Crane.SetActive(false);
        CameraFinal.SetActive(true);
        MissionManager.Instance.LastMission = false;
        // LastMission is cleared first, so the delayed Win call takes the normal reward path
        // instead of coming back here.
        Invoke("Win", 8f);
    }

    public void GiveRewardForPiecePlaced()
    {
        // With OnePieceReward 25 and a PieceMultiplier of 2, each placed piece adds 50 and the
        // flying text reads "+50".
        UpdateFinalReward(OnePieceReward * MissionManager.Instance.CurrentMission.constructionMission.PieceMultiplier);
        FlyingTextCraneReward.SetActive(true);
        FlyingTextCraneReward.GetComponent<Text>().text = "+" + (OnePieceReward * MissionManager.Instance.CurrentMission.constructionMission.PieceMultiplier);
    }

    void UpdateFinalReward(int amount)
    {
        FinalReward += amount;
        UpdateMoney(amount);
    }

    public void Win()
    {
        timerWindow.SetActive(false);
        if (MissionManager.Instance.LastMission)
        {
            // Marks the following bridge as owned: from BridgeIndex 2 this writes
            // "BridgeBoughtid=3", the key the menu map reads.
            PlayerPrefs.SetInt("BridgeBoughtid=" + (MissionManager.Instance.BridgeIndex + 1), 1);
            CameraFinalFlight();
            return;
        }
        GBNHZshow.Instance.Show("win");
        if (MissionManager.Instance.CurrentMission.missionType == Mission.MissionType.driving)
        {
            UpdateFinalReward(DriveReward);
        }
        if (MissionManager.Instance.CurrentMission.missionType == Mission.MissionType.construction)
        {
            UpdateFinalReward(ConstructingReward);
        }

        TruckGUI.SetActive(false);
        CraneGUI.SetActive(false);
        WinPanel.SetActive(true);

        //Check Medal
        int medalv = 1;
        // With GoldTime 180 and SilverTime 270, a win 150 seconds after Start grades 3, one at 200
        // seconds grades 2, and one at 300 grades 1.
        if (gameStartTimer + MissionManager.Instance.CurrentMission.GoldTime > Time.time)
        {
            medalv = 3;
        }
        else if (gameStartTimer + MissionManager.Instance.CurrentMission.SilverTime > Time.time)
        {
            medalv = 2;
        }
        // Keeps the better of the saved medal and this run's, capped at 4; Medals needs an entry
        // for each value that can result.
        int medal = Mathf.Min(4, Mathf.Max(MissionManager.Instance.CurrentMedal, medalv));

        PlayerPrefs.SetInt("Medal_Bridgeid=" + MissionManager.Instance.BridgeIndex + "Missionid=" + MissionManager.Instance.MissionIndex, medal);
        Medals[medal - 1].SetActive(true);

        moneyTextReward.text = FinalReward.ToString();
        moneyTextTotal.text = money.ToString();
        PlayerPrefs.SetInt("money", money);

        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Player win", MissionManager.Instance.BridgeIndex.ToString(), MissionManager.Instance.MissionIndex.ToString());
    }

    public void UpdateMoney(int amount)
    {
        money += amount;
        moneyText.text = money.ToString();
    }

    private void Start()
    {
        // The level starts paused; BTN_CloseLevel and BTN_Restart set the scale back to 1 before
        // loading a scene.
        SetTimeScale(0);
        money = PlayerPrefs.GetInt("money", 0);
        UpdateMoney(0);
        gameStartTimer = Time.time;
    }

    public void BTN_CloseLevel()
    {
        SetTimeScale(1);
        SceneManager.LoadScene(0);
    }

    public void SetTimeScale(float amount)
    {
        Time.timeScale = amount;
    }

    public void BTN_Restart()
    {
        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Replay", MissionManager.Instance.BridgeIndex.ToString(), MissionManager.Instance.MissionIndex.ToString());
        SetTimeScale(1);
        SceneManager.LoadScene(1);
    }

    public void BTN_NextLevel()
    {
        // Makes the menu scene open its shop window on load; MenuManager clears the flag after
        // reading it.
        PlayerPrefs.SetInt("shopBool", 1);
        SceneManager.LoadScene(0);
    }

    public void PauseADS()
    {
        GBNHZshow.Instance.Show("pause");
    }

}
