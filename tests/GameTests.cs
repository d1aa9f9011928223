// The game, menu and level, played through the example's scenes as a player would.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine keeps its scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Collects everything the game prints to the console, so tests can look for the ad placement
    /// and analytics lines it writes.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from empty PlayerPrefs; the
    /// prefs are cleared before Program.Start so the first scene reads no saved money, purchases or
    /// medals.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
        Program.Start();
    }

    static string Run(string line) { return Program.Run(line); }
    /// <summary>
    /// Looks up a scene object by name; the tests that expect removal assert that this throws an
    /// Exception for a name that no longer exists.
    /// </summary>
    static GameObject Find(string name) { return Program.Named(name); }
    static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    static bool Shown(string name) { return Find(name).activeInHierarchy; }
    static string Sprite(string name) { return Find(name).GetComponent<Image>().sprite.name; }
    /// <summary>
    /// Rotating the unit z axis by the world rotation gives the direction the object faces, which
    /// the tests compare against expected headings.
    /// </summary>
    static Vector3 Forward(string name) { return Find(name).transform.rotation * new Vector3(0, 0, 1); }
    /// <summary>
    /// Allows 0.01 of distance for float error and shows the actual vector when the assertion
    /// fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString()); }

    /// <summary>
    /// Loading the scene is followed by one Program.Frame step, so the asserts read the scene only
    /// after the engine has run a frame on it.
    /// </summary>
    static void Reload(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(Program.Frame);
    }

    /// <summary>
    /// Money defaults to 0 here, so tests that count rewards start from a known balance; the prefs
    /// are written before the level button is pressed, which reads them.
    /// </summary>
    static void Level(int bridge, int mission, int money = 0)
    {
        PlayerPrefs.SetInt("BridgeIndex", bridge);
        PlayerPrefs.SetInt("money", money);
        Run("MenuManager.BTN_SelectLevel " + mission);
    }

    [Fact]
    public void MenuStart()
    {
        // A fresh start owns bridge 0 and has it chosen; reloading the menu shows money saved in
        // the prefs, and loading scene 1 is expected to leave no listeners registered.
        Assert.Equal(1, PlayerPrefs.GetInt("BridgeBoughtid=0"));
        Assert.False(Shown("LoadingWindow"));
        Assert.Equal("Chosen", Sprite("Bridge0"));
        Assert.Equal("150", Text("UpgradeCostText0"));
        Assert.Single(GBNHZinit.Listeners);
        PlayerPrefs.SetInt("money", 420);
        Reload(0);
        Assert.Equal("420", Text("MoneyText"));
        Reload(1);
        Assert.Empty(GBNHZinit.Listeners);
    }

    [Fact]
    public void BackToTheShop()
    {
        Level(0, 0);
        // Leaving a finished mission for the next level is expected to open the shop in the menu,
        // while a plain menu reload keeps the shop hidden.
        Run("GameManager.BTN_NextLevel");
        Assert.True(Shown("WindowShop"));
        Assert.False(Shown("WindowPlay"));
        Reload(0);
        Assert.False(Shown("WindowShop"));
    }

    [Fact]
    public void Upgrades()
    {
        Run("key P");
        // The cost text showed 150 before the purchase and 850 remains afterwards, so the P key is
        // expected to leave 1000 money. One level of eight fills the bar to 0.125, and the next
        // level is expected to cost 250.
        Run("MenuManager.BTN_TryToBuyUpgrade 0");
        Assert.Equal(1, PlayerPrefs.GetInt("upgradeid=0"));
        Assert.Equal("850", Text("MoneyText"));
        Assert.Equal(0.125f, Find("Bar0").GetComponent<Image>().fillAmount);
        Assert.Equal("250", Text("UpgradeCostText0"));
        Assert.True(Find("ButtonBuyUpgrade0").activeSelf);
    }

    [Fact]
    public void Upgrades_TooLittleMoneyAndTopLevel()
    {
        // 100 money is below the 150 price, so the buy button is hidden and pressing it changes
        // nothing; upgrade 1 at level 8 is the top level, so its bar is full and its button and
        // cost icon are hidden.
        PlayerPrefs.SetInt("money", 100);
        PlayerPrefs.SetInt("upgradeid=1", 8);
        Reload(0);
        Assert.False(Find("ButtonBuyUpgrade0").activeSelf);
        Run("MenuManager.BTN_TryToBuyUpgrade 0");
        Assert.Equal(0, PlayerPrefs.GetInt("upgradeid=0"));
        Assert.Equal("100", Text("MoneyText"));
        Assert.False(Find("ButtonBuyUpgrade1").activeSelf);
        Assert.False(Find("UpgradeCostIcon1").activeSelf);
        Assert.Equal(1f, Find("Bar1").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void MenuColours()
    {
        // Without money the purchase writes no key; with 750 the purchase leaves exactly 0, so
        // colour 5 is expected to cost 750.
        Run("MenuManager.BTN_BuyColor 5");
        Assert.False(PlayerPrefs.HasKey("ColorBought_id=5"));
        PlayerPrefs.SetInt("money", 750);
        Run("MenuManager.BTN_BuyColor 5");
        Assert.False(Find("ButtonBuyColor5").activeSelf);
        Assert.Equal("0", Text("MoneyText"));
        // Slot 6 is expected to store colour 2 for vehicle 1, move that vehicle's mark under the
        // slot and give the menu vehicle its green material.
        Run("MenuManager.BTN_SelectColor 6");
        Assert.Equal(2, PlayerPrefs.GetInt("selectedcolor_vehicle_id=1"));
        Assert.Equal(Find("ColorSlot6").transform, Find("ColorMark1").transform.parent);
        Assert.Equal("Vehicle1Green", Find("MenuVehicle1").GetComponent<Renderer>().materials[0].name);
        Run("MenuManager.BTN_ColorizeGrey GarageColor0");
        Assert.Equal(Color.grey, Find("GarageColor0").GetComponent<Image>().color);
        Run("MenuManager.BTN_ColorizeWhite GarageColor0");
        Assert.Equal(Color.white, Find("GarageColor0").GetComponent<Image>().color);
    }

    [Fact]
    public void BridgeMap()
    {
        // Choosing an owned bridge opens its level panel and hides both the map and the money
        // panel.
        Run("MenuManager.BTN_TryToBuyBridge 0");
        Assert.True(Shown("LevelPanel0"));
        Assert.False(Shown("MapPanel"));
        Assert.False(Shown("MoneyPanel"));
    }

    [Fact]
    public void Map_StatusesAndBuying()
    {
        Assert.Equal("CantBuy", Sprite("Bridge1"));
        // With no money the map leaves bridge 1 unbought; P (1000) plus the reward (300) gives
        // 1300, and 800 remains after buying, so bridge 1 is expected to cost 500. Bridge 1 then
        // becomes the chosen bridge and bridge 0 goes back to available.
        Run("MenuManager.BTN_TryToBuyBridge 1");
        Assert.False(PlayerPrefs.HasKey("BridgeBoughtid=1"));
        Assert.True(Shown("MapPanel"));
        Run("key P");
        Run("MenuManager.GiveStandartReward");
        Assert.Equal("CanBuy", Sprite("Bridge1"));
        Run("MenuManager.BTN_TryToBuyBridge 1");
        Assert.Equal("800", Text("MoneyText"));
        Assert.True(Shown("LevelPanel1"));
        Assert.Equal("Chosen", Sprite("Bridge1"));
        Assert.Equal("Available", Sprite("Bridge0"));
    }

    [Fact]
    public void BridgeMedals()
    {
        // Missions 0, 1 and 2 get medals 3, 2 and 3; the bridge medal is expected to show Silver,
        // the lowest of the three, while bridge 1, with only mission 0 medalled, shows none.
        for (int m = 0; m < 3; m++) PlayerPrefs.SetInt("Medal_Bridgeid=0Missionid=" + m, m == 1 ? 2 : 3);
        PlayerPrefs.SetInt("Medal_Bridgeid=1Missionid=0", 3);
        Reload(0);
        Assert.True(Shown("BridgeMedal0"));
        Assert.Equal("Silver", Sprite("BridgeMedal0"));
        Assert.False(Shown("BridgeMedal1"));
    }

    [Fact]
    public void LevelSelect()
    {
        // A medal on mission 0 is expected to unlock mission 1 but not mission 2; selecting
        // mission 1 stores its index and brings up the mission scene.
        PlayerPrefs.SetInt("Medal_Bridgeid=0Missionid=0", 2);
        Run("MenuManager.BTN_TryToBuyBridge 0");
        Assert.Equal("Silver", Sprite("LevelPanel0Medal0"));
        Assert.False(Shown("LevelPanel0Medal1"));
        Assert.True(Find("LevelPanel0Mission1").GetComponent<Button>().interactable);
        Assert.False(Find("LevelPanel0Mission2").GetComponent<Button>().interactable);
        Run("MenuManager.BTN_SelectLevel 1");
        Assert.Equal(1, PlayerPrefs.GetInt("MissionIndex"));
        Assert.True(Shown("MissionManager"));
    }

    [Fact]
    public void AdReward()
    {
        PlayerPrefs.SetInt("money", 100);
        // The standard reward is expected to add 300: 100 becomes 400 in both the prefs and the
        // label.
        Run("MenuManager.GiveStandartReward");
        Assert.Equal(400, PlayerPrefs.GetInt("money"));
        Assert.Equal("400", Text("MoneyText"));
    }

    [Fact]
    public void Garage()
    {
        // Colour 0 of vehicle 1 is owned from the start; vehicle 1 is the last one, so only the
        // previous button shows.
        Assert.Equal(1, PlayerPrefs.GetInt("colorbought_vehicle_id=1_color_id=0"));
        Run("MainMenuECS.BTN_ChangeVehicle 1");
        Assert.True(Shown("GarageVehicle1"));
        Assert.False(Shown("GarageVehicle0"));
        Assert.True(Shown("ButtonPreviousVehicle"));
        Assert.False(Shown("ButtonNextVehicle"));
        // The first press on a locked colour only buys it (1000 − 300 = 700) and leaves the
        // selection at 0; the second press selects it, recolours the vehicle and moves the frame
        // onto that slot. Delete is expected to wipe the prefs.
        Run("MainMenuECS.BTN_BuyOrSelectColor 2");
        Assert.True(Shown("GarageLock2"));
        Run("key P");
        Run("MainMenuECS.BTN_BuyOrSelectColor 2");
        Assert.False(Shown("GarageLock2"));
        Assert.Equal("700", Text("MoneyText"));
        Assert.Equal(0, PlayerPrefs.GetInt("selectedcolor_vehicle_id=1"));
        Run("MainMenuECS.BTN_BuyOrSelectColor 2");
        Assert.Equal("Vehicle1Green", Find("GarageVehicle1").GetComponent<Renderer>().materials[0].name);
        Assert.Equal(Find("GarageLock2").transform.position, Find("SelectionFrame").transform.position);
        Assert.Equal(Color.green, Find("GarageColor2").GetComponent<Image>().color);
        Run("key Delete");
        Assert.False(PlayerPrefs.HasKey("money"));
    }

    [Fact]
    public void Garage_ClampedAndBothButtonsSet()
    {
        // The argument is a step that is added to the current vehicle and clamped: −1 from vehicle
        // 0 stays at 0, +5 stops at vehicle 1, and −1 returns to vehicle 0 with the next button
        // showing.
        Run("MainMenuECS.BTN_ChangeVehicle -1");
        Assert.False(Shown("ButtonPreviousVehicle"));
        Run("MainMenuECS.BTN_ChangeVehicle 5");
        Assert.True(Shown("GarageVehicle1"));
        Run("MainMenuECS.BTN_ChangeVehicle -1");
        Assert.True(Shown("ButtonNextVehicle"));
        Assert.True(Shown("GarageVehicle0"));
    }

    [Fact]
    public void MissionSetUp()
    {
        // Run reports a call as "Name returned Value", so the third word is the returned value.
        // The call is expected to advance the stored index from 0 to 1.
        PlayerPrefs.SetInt("Medal_Bridgeid=1Missionid=2", 1);
        Level(0, 0);
        Near(new Vector3(0, 51, -10), Find("Truck").transform.position);
        Near(new Vector3(30, 51, -10), Find("TargetPointer").transform.position);
        Assert.True(Shown("TruckGUI") && Shown("MissionInfo00") && Shown("MissionObjects00") && Shown("Bridge1Piece0"));
        Assert.False(Shown("Crane") || Shown("CraneGUI") || Shown("Bridge0Piece0"));
        Assert.Equal("1:00", Text("MedalTime0"));
        Assert.Equal("2:05", Text("MedalTime1"));
        Assert.Equal("True", Run("MissionManager.HaveNextMission").Split(' ')[2]);
        Assert.Equal(1, PlayerPrefs.GetInt("MissionIndex"));
    }

    [Fact]
    public void Missions_ConstructionCustomVehicleAndLast()
    {
        // Mission 1 is a crane mission with no truck, and its first bridge piece spawns as a clone
        // at (−10, 51, 0). Mission 2 uses the tractor, which takes over the car camera and the
        // pointer's target.
        Level(0, 1);
        Assert.True(Shown("CraneGUI") && Shown("Crane"));
        Assert.False(Shown("Truck") || Shown("TruckGUI"));
        Near(new Vector3(-10, 51, 0), Find("Bridge0Piece0(Clone)").transform.position);
        Run("GameManager.BTN_CloseLevel");
        Level(0, 2);
        GameObject tractor = Find("Tractor");
        Assert.True(tractor.activeSelf);
        Assert.Equal(tractor.transform, Find("CarCamera").transform.parent);
        Assert.Equal(tractor.transform, Find("PointerArrow").GetComponent<PointToTarget>().Truck);
        // On the last mission the call returns False and the index stays at 2.
        Assert.Equal("MissionManager.HaveNextMission returned False", Run("MissionManager.HaveNextMission"));
        Assert.Equal(2, PlayerPrefs.GetInt("MissionIndex"));
    }

    [Fact]
    public void LevelClock()
    {
        Level(0, 0, 300);
        Assert.Equal("300", Text("MoneyText"));
        // With no time scale set, a second of waiting leaves the clock at 00; after scale 1,
        // waiting 62.5 seconds shows 1:02, with the half second dropped.
        Run("wait 1");
        Assert.Equal("00", Text("Seconds"));
        Run("GameManager.SetTimeScale 1");
        Run("wait 62.5");
        Assert.Equal("1", Text("Minutes"));
        Assert.Equal("02", Text("Seconds"));
        Run("GameManager.PauseADS");
        Assert.Contains("Ad placement: pause", log.ToString());
    }

    [Fact]
    public void Construction()
    {
        Level(0, 1);
        // Dropping piece 0 at its target shows the built piece and pays 50. The next piece spawns
        // at the same point, and placing it wins with a reward of 300.
        Run("move Bridge0Piece0(Clone) 20 51 60");
        Assert.True(Shown("Bridge0Piece0"));
        Assert.Equal("50", Text("MoneyText"));
        Assert.Equal("+50", Text("FlyingReward"));
        Near(new Vector3(-10, 51, 0), Find("Bridge0Piece1(Clone)").transform.position);
        Run("move Bridge0Piece1(Clone) 30 51 60");
        Assert.True(Shown("WinPanel"));
        Assert.Equal("300", Text("RewardText"));
    }

    [Fact]
    public void Driving()
    {
        Level(0, 0);
        // The truck starts at x = 0 and the target is at x = 30, so the pointer faces +x; reaching
        // the target wins with a reward of 100.
        Near(new Vector3(1, 0, 0), Forward("PointerArrow"));
        Run("move Truck 30 51 -10");
        Assert.True(Shown("WinPanel"));
        Assert.Equal("100", Text("RewardText"));
    }

    [Fact]
    public void Win()
    {
        // The win arrives almost at once, inside the first medal time, so it earns medal 3. The 50
        // starting money plus the 100 reward gives 150, which is both saved and shown as the
        // total.
        Level(0, 0, 50);
        Run("GameManager.SetTimeScale 1");
        Run("move Truck 30 51 -10");
        Assert.False(Shown("TruckGUI") || Shown("CraneGUI") || Shown("TimerWindow"));
        Assert.True(Shown("WinMedal3"));
        Assert.Equal(3, PlayerPrefs.GetInt("Medal_Bridgeid=0Missionid=0"));
        Assert.Equal(150, PlayerPrefs.GetInt("money"));
        Assert.Equal("150", Text("TotalText"));
        Assert.Contains("Ad placement: win", log.ToString());
        Assert.Contains("Analytics: Player win 0 0", log.ToString());
    }

    // Drives to the target after that many real seconds at 50 times speed.
    static void DriveAfter(string seconds)
    {
        Run("GameManager.SetTimeScale 50");
        Run("wait " + seconds);
        Run("move Truck 30 51 -10");
    }

    [Fact]
    public void Win_MedalByTimeKeepsTheBetter()
    {
        Level(0, 0);
        DriveAfter("2");
        Assert.True(Shown("WinMedal2"));
        Run("GameManager.BTN_Restart");
        // The later medal 1 does not lower the saved 2; only after the saved value is reset to 0
        // does the medal 1 panel show.
        DriveAfter("3");
        Assert.Equal(2, PlayerPrefs.GetInt("Medal_Bridgeid=0Missionid=0"));
        PlayerPrefs.SetInt("Medal_Bridgeid=0Missionid=0", 0);
        Run("GameManager.BTN_Restart");
        DriveAfter("3");
        Assert.True(Shown("WinMedal1"));
    }

    [Fact]
    public void Win_LastMissionFlightAndNextBridge()
    {
        // Finishing the last mission of bridge 0 is expected to unlock bridge 1 and play the final
        // camera, with the win panel appearing only after 8 seconds.
        Level(0, 2);
        Run("GameManager.SetTimeScale 1");
        Run("move Tractor 30 51 -10");
        Assert.Equal(1, PlayerPrefs.GetInt("BridgeBoughtid=1"));
        Assert.True(Shown("CameraFinal"));
        Assert.False(Shown("Crane") || Shown("WinPanel"));
        Run("wait 8");
        Assert.True(Shown("WinPanel"));
        Assert.Equal("100", Text("RewardText"));
    }

    [Fact]
    public void LevelButtons()
    {
        Level(0, 0);
        // Restarting logs a replay and brings the mission back; closing the level returns to the
        // menu with the time scale back at 1.
        Run("GameManager.BTN_Restart");
        Assert.Contains("Analytics: Replay 0 0", log.ToString());
        Assert.True(Shown("MissionManager"));
        Run("GameManager.BTN_CloseLevel");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("MenuManager"));
    }

    [Fact]
    public void Traffic()
    {
        Level(0, 0);
        Run("GameManager.SetTimeScale 1");
        Run("wait 1");
        // After a second the civil car is heading to WP1 and has passed x = 5 at speed 8. The
        // three kinds of car are expected to run at speeds 8, 20 and 9.
        Car civil = Find("CivilCar").GetComponent<Car>();
        Assert.Equal("WP1", civil.current_wp.name);
        Assert.True(civil.transform.position.x > 5);
        Assert.Equal(8, civil.agent.speed);
        Assert.Equal(20, Find("CriminalCar").GetComponent<NavMeshAgent>().speed);
        Assert.Equal(9, Find("PoliceCar").GetComponent<NavMeshAgent>().speed);
        Run("move PoliceCar 20 51 40");
        Assert.Equal(-3, Find("PoliceCar").GetComponent<Car>().health);
        // Giving the criminal car a velocity before the two cars meet is expected to put the civil
        // car in a brake zone, halve its speed from 8 to 4 and leave it with −60 health.
        Find("CriminalCar").GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        Run("move CriminalCar 40 51 20");
        Run("move CivilCar 40 51 20");
        Run("wait 0.4");
        Assert.True(civil.inBrakeZone);
        Assert.Equal(4, civil.agent.speed);
        Assert.Equal(-60, civil.health);
        Near(new Vector3(-1, 0, 0), civil.agent.velocity);
    }

    [Fact]
    public void Traffic_FarBotReplacedAndMaskZeroRemoved()
    {
        Level(0, 0);
        Run("GameManager.SetTimeScale 1");
        // A car far from play is expected to be removed and replaced by an NPC clone at its
        // current waypoint.
        Run("move CivilCar 1000 51 1000");
        Run("wait 0.4");
        Assert.Throws<Exception>(() => Find("CivilCar"));
        Car npc = Find("NPC(Clone)").GetComponent<Car>();
        Assert.Equal(npc.current_wp.position, npc.transform.position);
        // The area mask is set before the frame is stepped, so the criminal car has mask 0 on its
        // first frame and is expected to be removed.
        SceneManager.LoadScene(1);
        Find("CriminalCar").GetComponent<NavMeshAgent>().areaMask = 0;
        Engine.Step(Program.Frame);
        Assert.Throws<Exception>(() => Find("CriminalCar"));
    }

    [Fact]
    public void CraneAndCameraAids()
    {
        Level(0, 1);
        Assert.Equal(5, Find("Rope").transform.localScale.z);
        // Raising the hook to (5, 55, 5) lengthens the rope from 5 to 8 and moves the hook aids.
        // The crane camera turns toward the hook, and the label turns from the origin toward the
        // camera position.
        Run("move Hook 5 55 5");
        Assert.Equal(8, Find("Rope").transform.localScale.z);
        Near(new Vector3(5, 50, 5), Find("HookPointer").transform.position);
        Near(new Vector3(25, -6, 5), Find("HookArrow").transform.position);
        Near((new Vector3(5, 55, 5) - new Vector3(-40, 70, -20)).normalized, Forward("CraneCamera"));
        Near((new Vector3(-40, 70, -20) - new Vector3(0, 0, 0)).normalized, Forward("HookLabel"));
        Near(new Vector3(1, 0, 0), Forward("CraneCompass"));
        Camera cam = Find("CraneCamera").GetComponent<Camera>();
        // The zoom is clamped: six steps in stop at a field of view of 10, and nine steps out stop
        // at 80.
        for (int i = 0; i < 6; i++) Run("LookAtHook.ZoomIn");
        Assert.Equal(10, cam.fieldOfView);
        for (int i = 0; i < 9; i++) Run("LookAtHook.ZoomOut");
        Assert.Equal(80, cam.fieldOfView);
    }

    [Fact]
    public void RespawnFromUnderwater()
    {
        Level(0, 0);
        // Dropping the truck to a height of 40 is expected to respawn it at (40, 56, 0).
        Run("move Truck 35 40 5");
        Near(new Vector3(40, 56, 0), Find("Truck").transform.position);
    }

    [Fact]
    public void MusicAndSpawns()
    {
        Level(0, 0);
        // Exactly one of the two music objects is active, and the clouds spawn at (0, 90, 0).
        Assert.NotEqual(Shown("Music0"), Shown("Music1"));
        Near(new Vector3(0, 90, 0), Find("Clouds(Clone)").transform.position);
    }
}
