// The host's part of Unity: builds the menu (scene 0) and the level (scene 1) from the game's classes,
// runs frames and passes on taps, keys and moves typed on standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds of game time in each frame the host steps; every command ends with one such frame,
    /// and wait counts its time in these steps.
    /// </summary>
    public const float Frame = 0.02f;

    public static void Main()
    {
        // Building scene 0 and running one frame before reading input lets the menu's Start
        // messages run before the first command arrives.
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    public static void Start()
    {
        // The builders must be registered before LoadScene, because Engine.Load calls the builder
        // for the index it is given; scene 1 is built only when the game loads it.
        Engine.Builders[0] = Menu;
        Engine.Builders[1] = Level;
        SceneManager.LoadScene(0);
        Engine.Step(Frame);
    }

    /// <summary>Runs one command and prints what it did, or one error line, then runs one frame.</summary>
    public static string Run(string line)
    {
        // Words are split on single spaces with empty entries dropped, so "move  Truck 1 2 3" with
        // doubled spaces still gives five words.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line returns at once: nothing is printed and no frame runs.
        if (w.Length == 0) return "";
        string result;
        try { result = Command(w); }
        catch (Exception e) { result = "error: " + (e.InnerException ?? e).Message; }
        Console.WriteLine(result);
        // The frame runs after the result is printed, and even after an error, so a key pressed by
        // this command is seen by Input.GetKeyDown in this very frame.
        Engine.Step(Frame);
        return result;
    }

    static string Command(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // The limit is parsed again on each pass and t grows by Frame, so "wait 0.05"
                // steps at t = 0, 0.02 and 0.04, three frames, before Run's own frame; the float
                // sum can make the count one more than the exact quotient.
                for (float t = 0; t < Number(w[1]); t += Frame) Engine.Step(Frame);
                return "waited " + w[1] + " s";
            case "key":
                KeyCode key;
                // Only a word that Enum.TryParse can read as a KeyCode, such as a member name with
                // matching case, gets past this check.
                if (!Enum.TryParse(w[1], out key)) throw new Exception("no key " + w[1]);
                // Press only records the key; Step clears the set at its end, so a press lasts for
                // the one frame stepped after this command.
                Engine.Press(key);
                return "pressed " + key;
            case "move":
                // The three numbers are read with the invariant culture and set as the world
                // position, e.g. "move Truck 0 51 5" answers "Truck at (0.00, 51.00, 5.00)".
                Named(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                return w[1] + " at " + Named(w[1]).transform.position;
            case "show":
                return Show(Named(w[1]));
        }
        // A tap: Component.Method with an int, a number or a scene object's name, as a UI button calls it.
        string[] cm = w[0].Split('.');
        if (cm.Length != 2) throw new Exception("unknown command " + w[0]);
        // The target is the first MonoBehaviour, in Scene list order, whose class name equals the
        // part before the dot; when several objects carry that class, only the first can be
        // reached this way.
        MonoBehaviour target = Engine.Scene.SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == cm[0]);
        if (target == null) throw new Exception("no " + cm[0] + " in the scene");
        // GetMethods lists public methods only, so private message methods can't be tapped; among
        // overloads with the same number of parameters, the first one listed is used.
        MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == cm[1] && x.GetParameters().Length == w.Length - 1);
        if (m == null) throw new Exception("no method " + w[0] + " taking " + (w.Length - 1) + " argument(s)");
        // Each following word is converted according to the type of the parameter at its position.
        object[] args = m.GetParameters().Select((p, i) => Argument(p.ParameterType, w[i + 1])).ToArray();
        object r = m.Invoke(target, args);
        // A void method answers "done"; otherwise the returned value is printed through its
        // ToString.
        return w[0] + (m.ReturnType == typeof(void) ? " done" : " returned " + r);
    }

    static object Argument(Type type, string word)
    {
        // The invariant culture fixes the number format whatever the machine's locale; a word that
        // is not a number throws a FormatException, which Run reports.
        if (type == typeof(int)) return int.Parse(word, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return Number(word);
        if (type == typeof(GameObject)) return Named(word);
        // A parameter of any Component type gets that component from the named object; if the
        // object lacks it, the error names the type.
        if (typeof(Component).IsAssignableFrom(type)) return Named(word).GetComponent(type) ?? throw new Exception(word + " has no " + type.Name);
        // Any other parameter type gets the raw word, which suits string parameters.
        return word;
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    public static GameObject Named(string name)
    {
        // With duplicate names, the first object in Scene order is used.
        return Engine.Scene.FirstOrDefault(g => g.name == name) ?? throw new Exception("no object " + name);
    }

    static string Show(GameObject g)
    {
        // activeInHierarchy is reported rather than the object's own flag, so a child of a hidden
        // window reads as inactive.
        string s = g.name + ": active " + g.activeInHierarchy + ", position " + g.transform.position + ", rotation " + g.transform.rotation;
        Text text = g.GetComponent<Text>();
        if (text != null) s += ", text \"" + text.text + "\"";
        Image image = g.GetComponent<Image>();
        // Only the parts the object carries are appended; e.g. an Image with no sprite shows
        // "sprite none".
        if (image != null) s += ", sprite " + (image.sprite == null ? "none" : image.sprite.name) + ", fill " + image.fillAmount + ", colour " + image.color;
        Button button = g.GetComponent<Button>();
        if (button != null) s += ", interactable " + button.interactable;
        Renderer rend = g.GetComponent<Renderer>();
        // The material names come in slot order, e.g. "GarageVehicle0Paint GarageVehicle0Glass"
        // for a model straight from Model.
        if (rend != null) s += ", materials " + string.Join(" ", rend.materials.Select(x => x.name));
        return s;
    }

    /// <summary>
    /// The index order matches the colours given to each garage vehicle in Menu (white, grey,
    /// green, red), so material i and colour i describe the same paint.
    /// </summary>
    static readonly string[] Paints = { "White", "Grey", "Green", "Red" };

    /// <summary>Scene 0: the main menu, with the garage made first so that its fresh-install check runs before the menu saves the money.</summary>
    static void Menu()
    {
        GameObject canvas = Make("Canvas", null);
        // One Text is shared by the garage and the menu manager, so both write to the same money
        // label.
        Text money = Add<Text>("MoneyText", canvas);

        MainMenuECS garage = Add<MainMenuECS>("Garage", null);
        garage.MoneyText = money;
        garage.ButtonPreviousVehicle = Make("ButtonPreviousVehicle", canvas);
        garage.ButtonNextVehicle = Make("ButtonNextVehicle", canvas);
        garage.ButtonColor = Range(4, i => Add<Image>("GarageColor" + i, canvas));
        // Each lock is placed at x = i, e.g. GarageLock3 at (3, 0, 0).
        garage.ColorLocks = Range(4, i => At(Make("GarageLock" + i, canvas), i, 0, 0));
        garage.RamkaSelectedColor = Make("SelectionFrame", canvas);
        // Each vehicle gets its own two-slot model; the loop below sets model to that renderer's
        // object.
        garage.Vehicles = Range(2, v => new MainMenuECS.Vehicle { Name = "Vehicle" + v, rend = Model("GarageVehicle" + v) });
        foreach (MainMenuECS.Vehicle v in garage.Vehicles)
        {
            v.model = v.rend.gameObject;
            // Materials are named by vehicle and paint, e.g. "Vehicle1Green" at index 2.
            v.availableMaterials = Paint(v.Name);
            v.colors = new[] { Color.white, Color.grey, Color.green, new Color(1, 0, 0) };
        }

        MenuManager menu = Add<MenuManager>("MenuManager", null);
        menu.windowPlay = Make("WindowPlay", canvas);
        // The shop starts hidden, so every child made under it below is inactive in the hierarchy
        // and misses the Awake pass that Engine.Load runs after this builder.
        menu.windowShop = Hidden("WindowShop", canvas);
        menu.loadingWindow = Make("LoadingWindow", canvas);
        menu.MoneyText = money;
        GameObject shop = menu.windowShop;
        menu.Bars = Range(3, i => Add<Image>("Bar" + i, shop));
        menu.ButtonBuyUpgrades = Range(3, i => Make("ButtonBuyUpgrade" + i, shop));
        menu.UpgradeCostIcon = Range(3, i => Make("UpgradeCostIcon" + i, shop));
        menu.UpgradeCostText = Range(3, i => Add<Text>("UpgradeCostText" + i, shop));
        // Each buy button is nested in its own ColorSlot object under the shop.
        menu.ButtonBuyColor = Range(8, i => Make("ButtonBuyColor" + i, Make("ColorSlot" + i, shop)));
        menu.ColorMarks = Range(2, i => (RectTransform)Make("ColorMark" + i, shop, typeof(RectTransform)).transform);
        for (int v = 0; v < 2; v++)
        {
            // MaterialIndex stays 0, so SetColors replaces the Paint slot and keeps Glass: with
            // "selectedcolor_vehicle_id=1" saved as 3, MenuVehicle1 gets "Vehicle1Red" in slot 0.
            ColorizeVehicle c = Model("MenuVehicle" + v).gameObject.AddComponent<ColorizeVehicle>();
            c.VehicleId = v;
            c.ColorMaterials = Paint("Vehicle" + v);
        }

        menu.MapPanel = Make("MapPanel", menu.windowPlay);
        // The sprite order follows BridgeStatus (CanBuy, CantBuy, Chosen, Available), which
        // SetStatus depends on when it indexes by the enum value; both bridges share this one
        // array.
        Sprite[] status = new[] { "CanBuy", "CantBuy", "Chosen", "Available" }.Select(n => new Sprite(n)).ToArray();
        menu.bridgeSprites = Range(2, i => Make("Bridge" + i, menu.MapPanel, typeof(Image), typeof(BridgeSprites)).GetComponent<BridgeSprites>());
        foreach (BridgeSprites b in menu.bridgeSprites) b.StatusSprites = status;
        menu.BridgeMedals = Range(2, i => Add<Image>("BridgeMedal" + i, menu.MapPanel));
        // One medal record per bridge, with a slot for each of its three missions.
        menu.medals = Range(2, i => new MenuManager.Medals { MedalsInMission = new int[3] });
        // Indexes 0 to 2 hold Bronze, Silver and Gold.
        menu.medalSprites = new[] { "Bronze", "Silver", "Gold" }.Select(n => new Sprite(n)).ToArray();
        menu.MoneyPanel = Make("MoneyPanel", canvas);
        // Level panels start hidden; their mission buttons and medal images are named after the
        // panel, e.g. "LevelPanel1Mission2".
        menu.LevelPanels = Range(2, b => Hidden("LevelPanel" + b, canvas, typeof(UI_LevelPanel)));
        foreach (GameObject p in menu.LevelPanels)
        {
            UI_LevelPanel panel = p.GetComponent<UI_LevelPanel>();
            panel.MyMissions = Range(3, m => Add<Button>(p.name + "Mission" + m, p));
            panel.MyMedals = Range(3, m => Make(p.name + "Medal" + m, p, typeof(Image)));
        }
    }

    /// <summary>Scene 1: the level, standing above the water height, with two bridges of three missions.</summary>
    static void Level()
    {
        // The box is centred at y 49.5 and is 1 thick, so its top is at y 50 and objects placed at
        // y 51 stand one unit above it.
        GameObject terrain = At(Make("Terrain", null, typeof(BoxCollider)), 0, 49.5f, 0);
        terrain.GetComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
        // Layer 8 is the one selected by the hook's TerrainOnly mask, 1 << 8 = 256.
        terrain.layer = 8;
        GameObject gui = Make("Canvas", null);

        GameManager gm = Add<GameManager>("GameManager", null);
        gm.timerWindow = Make("TimerWindow", gui, typeof(UITimer));
        gm.timerWindow.GetComponent<UITimer>().MinutesText = Add<Text>("Minutes", gm.timerWindow);
        gm.timerWindow.GetComponent<UITimer>().SecondsText = Add<Text>("Seconds", gm.timerWindow);
        gm.WinPanel = Hidden("WinPanel", gui);
        gm.moneyTextReward = Add<Text>("RewardText", gm.WinPanel);
        gm.moneyTextTotal = Add<Text>("TotalText", gm.WinPanel);
        // Win medals are named from 1, WinMedal1 to WinMedal3, while the array index runs from 0
        // to 2.
        gm.Medals = Range(3, i => Hidden("WinMedal" + (i + 1), gm.WinPanel));
        gm.TruckGUI = Hidden("TruckGUI", gui);
        gm.TruckArrowGUI = Hidden("TruckArrowGUI", gui);
        gm.CraneGUI = Hidden("CraneGUI", gui);
        gm.CommonGUI = Make("CommonGUI", gui);
        gm.moneyText = Add<Text>("MoneyText", gm.CommonGUI);
        gm.CameraFinal = Hidden("CameraFinal", null, typeof(Camera));
        gm.FlyingTextCraneReward = Hidden("FlyingReward", gui, typeof(Text));
        gm.ConstructingReward = 200;

        MissionManager mm = Add<MissionManager>("MissionManager", null);
        mm.Truck = At(Make("Truck", null, typeof(BoxCollider), typeof(RespawnFromUnderwater)), 0, 51, -10);
        // The tractor is created hidden and is passed as the custom vehicle to every mission built
        // here.
        GameObject tractor = At(Hidden("Tractor", null, typeof(BoxCollider)), 0, 51, -20);
        // The camera is parented to the truck and then placed in world space, 4 units above and 6
        // behind the truck's (0, 51, -10).
        mm.RccCarCamera = At(Make("CarCamera", mm.Truck, typeof(Camera), typeof(RCCCarCamera)), 0, 55, -16).GetComponent<RCCCarCamera>();
        mm.RccCarCamera.playerCar = mm.Truck.transform;
        // The target is a hidden 4×4×4 trigger carrying TargetReached; the Truck object entering
        // it wins a driving mission.
        mm.TargetPointer = Hidden("TargetPointer", null, typeof(BoxCollider), typeof(TargetReached));
        mm.TargetPointer.GetComponent<BoxCollider>().isTrigger = true;
        mm.TargetPointer.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        mm.pointToTarget = Add<PointToTarget>("PointerArrow", gm.TruckArrowGUI);
        mm.pointToTarget.target = mm.TargetPointer.transform;
        mm.pointToTarget.Truck = mm.Truck.transform;
        mm.MedalTimes = Range(3, i => Add<Text>("MedalTime" + i, gui));

        mm.Crane = At(Make("Crane", null), -20, 51, 0);
        // The hook base is 20 units above the crane and the hook is 10 units above it, so the rope
        // spans the 10 units between them.
        Transform hookBase = At(Make("HookBase", mm.Crane), -20, 71, 0).transform;
        GameObject hook = At(Make("Hook", mm.Crane, typeof(SetHookPointer)), -20, 61, 0);
        hook.GetComponent<SetHookPointer>().HookPointer = Make("HookPointer", null);
        hook.GetComponent<SetHookPointer>().TerrainOnly = 1 << 8;
        Tros rope = Add<Tros>("Rope", mm.Crane);
        rope.Hook = hook.transform;
        rope.HookBase = hookBase;
        rope.ScaleCoeff = 0.5f;
        LookAtHook craneCamera = At(Make("CraneCamera", mm.Crane, typeof(Camera), typeof(LookAtHook)), -40, 70, -20).GetComponent<LookAtHook>();
        craneCamera.target = hook;
        Add<LookAter>("HookLabel", mm.Crane).Target = craneCamera.transform;
        Add<LookAtterAxisGlobal>("CraneCompass", mm.Crane).GlobalAxis = new Vector3(1, 0, 0);
        Add<MoveArrowToHook>("HookArrow", gm.CraneGUI).MoveHere = hook.transform;

        // pieces[b][p] stands hidden at x = 20 + 10p, z = 60 + 40b; e.g. bridge 1's second piece
        // is at (30, 51, 100).
        GameObject[][] pieces = Range(2, b => Range(2, p => At(Hidden("Bridge" + b + "Piece" + p, null), 20 + 10 * p, 51, 60 + 40 * b)));
        // constructedBridges and the construction missions share the same piece arrays, so a piece
        // that ConstructionManager activates is the same object listed here.
        mm.constructedBridges = Range(2, b => new MissionManager.ConstructedBridges { name = "Bridge" + b, Pieces = pieces[b] });
        // Missions are named by bridge, then mission, e.g. "Mission12" is bridge 1's third.
        mm.bridges = Range(2, b => new MissionManager.Bridges { name = "Bridge" + b, mission = Range(3, m => NewMission(b, m, pieces[b], tractor)) });
        Add<ConstructionManager>("ConstructionManager", null);

        Traffic traffic = Add<Traffic>("Traffic", null);
        traffic.CamTrans = mm.RccCarCamera.transform;
        // The four waypoints form a 40-unit square: WP0 (0,51,0), WP1 (40,51,0), WP2 (40,51,40),
        // WP3 (0,51,40).
        WP[] wps = Range(4, i => At(Make("WP" + i, null, typeof(WP)), i == 1 || i == 2 ? 40 : 0, 51, i >= 2 ? 40 : 0).GetComponent<WP>());
        for (int i = 0; i < 4; i++)
        {
            wps[i].tag = "WP";
            // Each waypoint points to the next, and the modulo sends WP3 back to WP0, closing the
            // loop.
            wps[i].next_wps = new List<Transform> { wps[(i + 1) % 4].transform };
        }
        // The brake zone sits midway along the WP1 to WP2 side, and the solid box below sits
        // midway along the WP2 to WP3 side.
        GameObject brakeZone = At(Make("BrakeZone", null, typeof(BoxCollider), typeof(breakzone)), 40, 51, 20);
        brakeZone.GetComponent<BoxCollider>().isTrigger = true;
        brakeZone.GetComponent<BoxCollider>().size = new Vector3(6, 2, 6);
        At(Make("collider", null, typeof(BoxCollider)), 20, 51, 40);
        traffic.NPCPrefabs = new[] { Bot("NPC", Car.BotType.Civil, wps[0]).AsPrefab() };
        // The three named bots start on WP0, WP1 and WP2.
        Bot("CivilCar", Car.BotType.Civil, wps[0]);
        Bot("CriminalCar", Car.BotType.Criminal, wps[1]);
        Bot("PoliceCar", Car.BotType.Police, wps[2]);

        Add<MusicManager>("MusicManager", null).MusicSources = Range(2, i => Hidden("Music" + i, null, typeof(AudioSource)));
        Add<initiate>("Initiate", null).prefab = new[] { At(Make("Clouds", null), 0, 90, 0).AsPrefab() };
    }

    /// <summary>Driving and construction missions alternate; a bridge's third driving mission uses the custom vehicle.</summary>
    static Mission NewMission(int b, int m, GameObject[] pieces, GameObject customVehicle)
    {
        Mission mission = Add<Mission>("Mission" + b + m, null);
        mission.MissionInfoText = Hidden("MissionInfo" + b + m, null);
        mission.activateTheseObjects = new[] { Hidden("MissionObjects" + b + m, null) };
        // Times grow by 30 s per mission: m = 0 gives gold 60 and silver 125, and m = 2 gives 120
        // and 185.
        mission.GoldTime = 60 + 30 * m;
        mission.SilverTime = 125 + 30 * m;
        // By the parity of b + m, bridge 0 runs driving, construction, driving and bridge 1 runs
        // construction, driving, construction, so only bridge 0's last mission gets the tractor.
        if ((b + m) % 2 == 1)
        {
            mission.missionType = Mission.MissionType.construction;
            mission.constructionMission = new Mission.ConstructionMission
            {
                CraneSpawnPoint = At(Make("CraneSpawn" + b + m, null), -20, 51, 0).transform, BridgeParts = pieces,
                PartsSpawnPoint = At(Make("PartsSpawn" + b + m, null), -10, 51, 0).transform, PieceMultiplier = 2
            };
        }
        else
        {
            mission.drivingMission = new Mission.DrivingMission
            {
                CustomVehicle = m == 2 ? customVehicle : null,
                StartPoints = new[] { At(Make("Start" + b + m, null), 0, 51, -10).transform },
                CheckPoints = new[] { At(Make("Target" + b + m, null), 30, 51, -10).transform }
            };
        }
        return mission;
    }

    static GameObject Bot(string name, Car.BotType type, WP wp)
    {
        GameObject g = Make(name, null, typeof(NavMeshAgent), typeof(BoxCollider), typeof(Rigidbody), typeof(Car));
        g.transform.position = wp.transform.position;
        g.tag = "car";
        // A trigger box means the host's trigger pass reports any overlap between a bot and
        // another collider.
        g.GetComponent<BoxCollider>().isTrigger = true;
        g.GetComponent<Car>().botType = type;
        g.GetComponent<Car>().current_wp = wp.transform;
        return g;
    }

    static Renderer Model(string name)
    {
        Renderer rend = Add<Renderer>(name, null);
        // Every model has two slots, paint first and glass second, both named after the object.
        rend.sharedMaterials = new[] { new Material(name + "Paint"), new Material(name + "Glass") };
        return rend;
    }

    static Material[] Paint(string vehicle) { return Paints.Select(p => new Material(vehicle + p)).ToArray(); }

    /// <summary>
    /// Calls make with 0 to n-1 in order and collects the results in an array.
    /// </summary>
    static T[] Range<T>(int n, Func<int, T> make) { return Enumerable.Range(0, n).Select(make).ToArray(); }

    /// <summary>
    /// The components go to the GameObject constructor and the parent is set afterwards.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }

    static GameObject Hidden(string name, GameObject parent, params Type[] types)
    {
        GameObject g = Make(name, parent, types);
        // The object is deactivated as soon as it exists, so Engine.Load's pass after the builder
        // skips it and its children; they get Awake only when activated later.
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Creates a new object that carries only T and returns that component.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component { return Make(name, parent, typeof(T)).GetComponent<T>(); }

    static GameObject At(GameObject g, float x, float y, float z)
    {
        // This sets the world position, not the local one, so a child placed here keeps these
        // coordinates whatever its parent's position.
        g.transform.position = new Vector3(x, y, z);
        return g;
    }
}
