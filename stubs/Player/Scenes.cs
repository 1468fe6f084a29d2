// Stand-in for the Unity player's scenes: lays out "Menu" and "Game" in code, with blank placeholders
// for the art, the objects and references the game's scripts use, and the clicks wired as the scenes
// wired them.
using System;
using System.Collections.Generic;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Lay builds the named scene in code, Menu or Game, and lays nothing for any other name. Menu
/// makes a MenuController, its panels, line and mission buttons and the upgrade shop, and wires
/// each click to a controller method or a panel swap. Game makes a MainController and GameEvents,
/// the station, tunnel and finish node templates that SubwayGenerator copies, one three-car chain
/// per line, the HUD, sounds, screens and the walker. Every object comes from the Obj helper, which
/// parents it without keeping its world position, then sets its local position and then its active
/// state, so objects made inactive are already in place.
/// </summary>
public static class Scenes
{
    public static void Lay(string name)
    {
        if (name == "Menu")
            Menu();
        else if (name == "Game")
            Game();
    }

    #region Menu
    static void Menu()
    {
        var canvas = Obj("Canvas").transform;
        var menu = Obj("MenuController").AddComponent<MenuController>();
        menu.Mode = Obj("Mode", canvas);
        menu.goldObjects = new[] { Label("Gold", menu.Mode.transform) };
        menu.Line = Obj("Line", canvas, false);
        menu.Level = Obj("Level", canvas, false);
        menu.Upgrades = Obj("Upgrades", canvas, false);
        menu.Loading = Obj("Loading", canvas, false);
        Click("Play", menu.Mode.transform, () => Show(menu.Mode, menu.Line));
        Click("Arcade", menu.Mode.transform, () => menu.ChooseSetting(1));
        Click("Hardcore", menu.Mode.transform, () => menu.ChooseSetting(0));
        Click("Clear", menu.Mode.transform, menu.Clear);
        Click("Exit", menu.Mode.transform, menu.Exit);

        // Lines in two pages of three, each with its missions button and its free-ride button.
        menu.line_groups = new GameObject[2];
        for (int g = 0; g < 2; g++)
        {
            menu.line_groups[g] = Obj("Lines" + (g + 1), menu.Line.transform, g == 0);
            for (int line = g * 3 + 1; line <= g * 3 + 3; line++)
            {
                int n = line;
                LineButton(menu.line_groups[g].transform, "Line" + n, n, false, () => { menu.SetLine(n); Show(menu.Line, menu.Level); });
                LineButton(menu.line_groups[g].transform, "FreeRide" + n, n, true, () => menu.LoadFreeRide(n));
            }
        }
        Button next = null, prev = null;
        next = Click("NextLines", menu.Line.transform, () => { menu.NextLines(next); prev.interactable = true; });
        prev = Click("PrevLines", menu.Line.transform, () => { menu.PrevLines(prev); next.interactable = true; });
        prev.interactable = false;
        Click("Back", menu.Line.transform, () => Show(menu.Line, menu.Mode));

        // Missions: a button's place among its siblings is its mission number.
        var missions = Obj("Missions", menu.Level.transform).transform;
        menu.level_buttons = new LevelButton[15];
        for (int i = 0; i < 15; i++)
        {
            LevelButton level = null;
            var button = Click("Mission" + (i + 1), missions, () => { menu.LoadLevel(level); Show(menu.Level, menu.Upgrades); });
            button.interactable = false;
            level = button.gameObject.AddComponent<LevelButton>();
            level.button = button;
            level.label = Label("Label", button.transform);
            level.block_image = Obj("Lock", button.transform).AddComponent<Image>();
            Obj("Picture", button.transform).AddComponent<Image>();
            menu.level_buttons[i] = level;
        }
        Click("Back", menu.Level.transform, () => Show(menu.Level, menu.Line));
        menu.missionUsaSprites = Sprites("Us");
        menu.missionEngSprites = Sprites("Eng");
        menu.missionJapSprites = Sprites("Jap");
        menu.missionRuSprites = Sprites("Ru");
        menu.missionIndSprites = Sprites("Ind");
        menu.missionGerSprites = Sprites("Ger");

        // The upgrade shop, then the run.
        var money = Label("Gold", menu.Upgrades.transform);
        foreach (UpgradeType type in Enum.GetValues(typeof(UpgradeType)))
        {
            var item = Obj(type.ToString(), menu.Upgrades.transform, false).AddComponent<UpgradeItem>();
            item.type = type;
            item.money = money;
            item.level_label = Label(type + "Level", item.transform);
            item.buy_button = Click(type + "Buy", item.transform, () => { item.BuyClick(); menu.GoldUpgrade(); }).gameObject;
            item.price_label = Label("Price", item.buy_button.transform);
            item.gameObject.SetActive(true);
        }
        Click("Play", menu.Upgrades.transform, menu.LoadGame);
        Click("Back", menu.Upgrades.transform, () => Show(menu.Upgrades, menu.Mode));

        // The loading screen carries the map over into the Game scene.
        var loader = menu.Loading.AddComponent<LevelLoader>();
        loader.Map = Obj("Map");
    }

    static void LineButton(Transform parent, string name, int id, bool free_ride, Action click)
    {
        var button = Click(name, parent, click);
        Label("Label", button.transform, name);
        Obj("Picture", button.transform).AddComponent<Image>();
        Obj("Lock", button.transform).AddComponent<Image>();
        var line = button.gameObject.AddComponent<LineButton>();
        line.id = id;
        line.isFreeRide = free_ride;
    }

    static Sprite[] Sprites(string line)
    {
        var sprites = new Sprite[15];
        for (int i = 0; i < 15; i++)
            sprites[i] = new Sprite { name = line + "Mission" + (i + 1) };
        return sprites;
    }
    #endregion

    #region Game
    static void Game()
    {
        var main = Obj("MainController").AddComponent<MainController>();
        var events = Obj("GameEvents").AddComponent<GameEvents>();
        main.events = events;
        main.subway = Obj("Subway").transform;
        main.t1 = Obj("T1").transform;
        main.t2 = Obj("T2").transform;
        main.spd_plus_delta = new AnimationCurve(new Keyframe(0, 0.3f), new Keyframe(1, 0.1f));
        main.spd_minus_delta = new AnimationCurve(new Keyframe(0, 0.1f), new Keyframe(1, 0.1f));
        main.brake_forece_multipler = 0.1f;
        main.generator = Obj("Generator").AddComponent<SubwayGenerator>();
        main.generator.station_prefab = StationPrefab();
        main.generator.tunnel_prefab = TunnelPrefab();
        main.generator.finish_prefab = FinishPrefab();

        // Camera and the oncoming train.
        main.cam = Obj("Camera").AddComponent<Camera>();
        main.cam.gameObject.AddComponent<AudioListener>();
        main.some_train = Obj("OncomingTrain");

        // The head of the train and a chain of cars for each line.
        var head = Obj("Train").AddComponent<MainTrain>();
        head.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 4, 2);
        head.backward = Obj("Backward", head.transform).transform;
        head.heigth = 3;
        var rig = Obj("CameraRig", head.transform, true, 0, 6, -25).transform;
        main.camera_positions = new List<Transform> { Obj("ChaseSpot", rig).transform, Obj("CabSpot", head.transform).transform, Obj("SideSpot", head.transform, true, 6, 3, -10).transform };
        main.lights = new[] { Obj("HeadLight", head.transform).AddComponent<Light>() };
        head.different_trains = new Train[6];
        for (int line = 1; line <= 6; line++)
            head.different_trains[line - 1] = Cars(line);
        main.player = main.mainTrain = head;

        var canvas = Obj("Canvas").transform;
        var ui = Obj("UIController").AddComponent<UIController>();
        main.uiController = ui;
        ui.mainUI = Obj("MainUI", canvas);
        ui.cabine = Obj("Cabine", canvas);
        ui.pauseMenu = Obj("PauseMenu", canvas, false);
        ui.toot = Sound("Horn", ui.transform, 1.5f);
        var hud = ui.mainUI.transform;
        ui.stationHelper = Label("StationHelper", hud);
        ui.passengerHelper = Label("PassengerHelper", hud, "Press R to ride as a passenger.");
        ui.passengerHelper.gameObject.SetActive(false);
        main.trainUi = new[] { Obj("TrainHud", hud) };

        // Controls: the sliders and doors of the arcade or the hardcore set, the rest shared.
        main.arcadeControls = Controls("Arcade", hud, main, out main.doors_button);
        main.hardcoreControls = Controls("Hardcore", hud, main, out main.doors_button_hardcore);
        var direction = Click("Direction", hud, null).gameObject.AddComponent<SwitchButton>();
        direction.label = Label("Label", direction.transform);
        direction.off_text = "Forward";
        direction.on_text = "Reverse";
        main.revers_direction = direction;
        Click("Lights", hud, main.Lights);
        Click("HornButton", hud, () => ui.toot.Play());
        Click("CameraButton", hud, () => main.SwapCamera());
        Click("Pause", hud, () => ui.Pause(false));
        main.getOutButton = Click("GetOut", hud, null);
        main.getOutButton.gameObject.SetActive(false);
        main.passengerButton = Click("Passenger", hud, null);
        main.passengerButton.gameObject.SetActive(false);
        main.speedometre = Gauge("Speedometer", hud, 155);
        main.tahometre = Gauge("Tachometer", hud, 100);
        main.minmap = Obj("Minimap", hud).AddComponent<Minimap>();
        main.minmap.station = Obj("StationMark", main.minmap.transform).AddComponent<RectTransform>();
        main.minmap.label = Label("NextStation", main.minmap.transform);
        main.minmap.multipler = 10;
        main.minmap.offset = 10;
        events.money = Obj("Money", hud).AddComponent<MoneyIndicator>();
        events.money.label = Label("Gold", events.money.transform);
        events.penalty = Obj("Penalty", hud, false).AddComponent<Penalty>();
        events.penalty.type_label = Label("PenaltyType", events.penalty.transform);
        events.penalty.value_label = Label("PenaltyValue", events.penalty.transform);
        events.penalty.alpha_group = events.penalty.gameObject.AddComponent<CanvasGroup>();

        // Sounds.
        main.snd_controller = Obj("Sounds").AddComponent<SoundController>();
        var sounds = main.snd_controller.transform;
        main.snd_controller.enter_station = Sound("EnterStation", sounds, 2);
        main.snd_controller.leave_station = Sound("LeaveStation", sounds, 2);
        main.snd_controller.open_doors = Sound("OpenDoors", sounds, 1.5f);
        main.snd_controller.close_doors = Sound("CloseDoors", sounds, 1.5f);
        main.brakes_snd = Sound("Brakes", sounds, 3);
        main.train_snd = Sound("Engine", sounds, 4);
        main.train_snd.loop = true;
        main.train_snd.Play();

        // Screens.
        var pause = ui.pauseMenu.transform;
        Click("Resume", pause, () => ui.Pause(true));
        Click("Restart", pause, main.Restart);
        Click("Menu", pause, main.Menu);
        main.win_screen = Obj("WinScreen", canvas, false);
        main.win_reward = Label("Reward", main.win_screen.transform);
        Click("NextLevel", main.win_screen.transform, main.NextLevel);
        Click("Upgrades", main.win_screen.transform, main.Upgrades);
        Click("Menu", main.win_screen.transform, main.Menu);
        main.lose_screen = Obj("LoseScreen", canvas, false);
        main.lose_text = Label("LoseReason", main.lose_screen.transform);
        Click("Restart", main.lose_screen.transform, main.Restart);
        Click("Menu", main.lose_screen.transform, main.Menu);
        main.skip_screen = Obj("SkipScreen", canvas, false);
        Click("SkipLevel", main.skip_screen.transform, main.SkipLevel);
        main.loading_screen = Obj("Loading", canvas, false);
        main.tutor = Obj("Tutorial", canvas, false).AddComponent<Tutorial>();
        main.tutor.missionLabel = Label("MissionLabel", main.tutor.transform);
        main.tutor.label = Label("Message", main.tutor.transform);
        Click("Next", main.tutor.transform, main.tutor.Click);
        main.passengerPopup = Obj("PassengerPopup", canvas, false);
        Label("Offer", main.passengerPopup.transform, "Ride to the next station as a passenger for 300 gold?");
        Click("Ride", main.passengerPopup.transform, () => { main.passengerPopup.SetActive(false); main.Resume(); main.StartPassengerMode(); });
        Click("Close", main.passengerPopup.transform, () => { main.passengerPopup.SetActive(false); main.Resume(); });
        main.notEnoughMoney = Obj("NotEnoughMoney", canvas, false);
        Label("Notice", main.notEnoughMoney.transform, "Not enough money.");
        Click("OK", main.notEnoughMoney.transform, () => main.notEnoughMoney.SetActive(false));

        var achievements = Obj("Achievements", canvas, false).AddComponent<AchievementGroup>();
        achievements.parents = new Transform[0];
        achievements.achievs = new AchivView[0];
        achievements.no_achieves_label = Label("NoAchievements", achievements.transform, "No achievements yet").gameObject;
        achievements.no_achieves_label.SetActive(false);
        Click("Close", achievements.transform, () => achievements.gameObject.SetActive(false));
        Click("AchievementsButton", pause, () => achievements.gameObject.SetActive(true));
        events.achiev_screen = achievements;
        RateUs(canvas, pause);

        // The walker: steps out at stations, enters carriages and the cab.
        var walker = Obj("FPSController", null, false);
        walker.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.8f, 0.5f);
        var eye = Obj("FirstPersonCamera", walker.transform, true, 0, 0.7f, 0);
        eye.AddComponent<AudioListener>();
        walker.AddComponent<OKController>().camera = eye;
        var enter_exit = walker.AddComponent<RCCEnterExitPlayer>();
        enter_exit.getInButton = Click("GetIn", hud, null);
        enter_exit.getInCarriageButton = Click("GetInCarriage", hud, null);
        enter_exit.getOutCarriageButton = Click("GetOutCarriage", hud, null);
        enter_exit.getInCabinButton = Click("GetInCabin", hud, null);
        enter_exit.getOutCabinButton = Click("GetOutCabin", hud, null);
        foreach (var b in new[] { enter_exit.getInButton, enter_exit.getInCarriageButton, enter_exit.getOutCarriageButton, enter_exit.getInCabinButton, enter_exit.getOutCabinButton })
            b.gameObject.SetActive(false);
        main.fpsController = walker;
        ui.enterExitPlayer = enter_exit;
        Obj("Joystick").AddComponent<Joystick>();
    }

    static GameObject Controls(string name, Transform hud, MainController main, out ToggleButton doors)
    {
        var panel = Obj(name, hud, false);
        var speed = Obj("Speed", panel.transform).AddComponent<Slider>();
        speed.onValueChanged.AddListener(v => main.ChangeSpeed(speed));
        var brake = Obj("Brake", panel.transform).AddComponent<Slider>();
        brake.onValueChanged.AddListener(v => main.ChangeBrake(brake));
        doors = Click("Doors", panel.transform, null).gameObject.AddComponent<ToggleButton>();
        doors.label = Label("Label", doors.transform);
        doors.on_text = "Close doors";
        doors.off_text = "Open doors";
        return panel;
    }

    static Mesurer Gauge(string name, Transform parent, float max)
    {
        var gauge = Obj(name, parent).AddComponent<Mesurer>();
        gauge.max_value = max;
        gauge.max_angle = 270;
        gauge.arrow = Obj("Arrow", gauge.transform).AddComponent<RectTransform>();
        return gauge;
    }

    static void RateUs(Transform canvas, Transform pause)
    {
        var rate = Obj("RateUs", canvas).AddComponent<RateUsManager>();
        rate.rate_url = "https://example.com/rate";
        rate.email = "support@example.com";
        rate.rate_window = Obj("RateWindow", rate.transform, false);
        var window = rate.rate_window.transform;
        Label("Question", window, "Do you like the game? Rate us!");
        var stars = Obj("Stars", window).AddComponent<StarsManager>();
        stars.stars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            int n = i;
            stars.stars[i] = Click("Star" + (i + 1), stars.transform, () => stars.OnClicked(n)).gameObject;
            stars.stars[i].AddComponent<Image>();
        }
        var rate_button = Click("Rate", window, null);
        rate_button.onClick.AddListener(rate_button.gameObject.AddComponent<ButtonRateUs>().OnClikedRateUs);
        // The glow over the rate button lets clicks through to it.
        Obj("Glow", rate_button.transform).AddComponent<GraphicIgnoreRaycast>();
        var email = Click("Email", window, null);
        email.onClick.AddListener(email.gameObject.AddComponent<ButtonSendEmail>().OnClikedSendEmail);
        var close = Click("Close", window, null);
        close.onClick.AddListener(close.gameObject.AddComponent<ButtonClose>().OnClickedClose);
        var toggle = Click("RatingWindows", pause, null).gameObject.AddComponent<ButtonShowRatingWindows>();
        toggle.text = Label("Label", toggle.transform);
        toggle.GetComponent<Button>().onClick.AddListener(toggle.OnClicked);
    }
    #endregion

    #region Track and trains
    const float station_length = 200, tunnel_length = 1100;

    static SubwayNode StationPrefab()
    {
        var node = Node("Station", NodeType.Station, station_length);
        var station = node.gameObject.AddComponent<Station>();
        var t = node.transform;
        // Side platforms: the platform is on the train's right in either direction.
        station.platform_at_right = true;
        station.stop_distance_offset = 10;
        station.direct_stop = Obj("DirectStop", t, false, 2, 0, 170);
        station.revers_stop = Obj("ReversStop", t, false, -2, 0, 30);
        station.direct_camera_spot = Obj("DirectCamera", t, true, 8, 4, 185).transform;
        station.revers_camera_spot = Obj("ReversCamera", t, true, -8, 4, 15).transform;
        station.direct_exit_point = Obj("DirectExit", t, true, 3, 1, 166).transform;
        station.direct_exit_point.eulerAngles = new Vector3(0, -90, 0);
        station.revers_exit_point = Obj("ReversExit", t, true, -3, 1, 34).transform;
        station.revers_exit_point.eulerAngles = new Vector3(0, 90, 0);
        station.spawnPoints = new[] { Obj("Platform1", t, true, 4, 1, 120).transform, Obj("Platform2", t, true, 4, 1, 150).transform,
            Obj("Platform3", t, true, -4, 1, 50).transform, Obj("Platform4", t, true, -4, 1, 80).transform };
        station.direct_spots = new[] { Spot("DirectSpot", t, 6, 135) };
        station.revers_spots = new[] { Spot("ReversSpot", t, -6, 45) };
        return node;
    }

    static PassangerSpot Spot(string name, Transform station, float x, float z)
    {
        var spot = Obj(name, station, true, x, 0, z).AddComponent<PassangerSpot>();
        spot.models = new[] { Model("Man"), Model("Woman") };
        spot.anim_controller = new RuntimeAnimatorController();
        spot.passangers = new PassangerSpot.PassangerNode[20];
        for (int i = 0; i < 20; i++)
        {
            var man = Obj("Passenger" + (i + 1), spot.transform, true, (i % 4) * 0.8f, 0, (i / 4) * 2f - 4).AddComponent<Passenger>();
            man.target = Obj("Target", spot.transform).transform;
            spot.passangers[i] = new PassangerSpot.PassangerNode { passanger = man, delay = 0.5f };
        }
        return spot;
    }

    static GameObject Model(string name)
    {
        var model = Obj(name);
        model.AddComponent<Animator>();
        Engine.MakePrefab(model);
        return model;
    }

    static SubwayNode TunnelPrefab()
    {
        var node = Node("Tunnel", NodeType.Tunnel, tunnel_length);
        var dark = Obj("LightOut", node.transform);
        dark.tag = "LightOutTrigger";
        var box = dark.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 2, tunnel_length / 2);
        box.size = new Vector3(10, 10, tunnel_length - 40);
        return node;
    }

    /// <summary>
    /// An end of the line is a loop: out from its junction and back to it, so a train that runs
    /// it comes back the other way. The direct loop lies ahead (+z), the revers one behind (-z).
    /// </summary>
    static SubwayNode FinishPrefab()
    {
        var node = Node("Finish", NodeType.Finish, 0);
        float[,] loop = { { 0, 0 }, { 0, 10 }, { 0, 20 }, { 8, 35 }, { 16, 50 }, { 20, 65 }, { 16, 80 }, { 8, 88 }, { 0, 90 },
            { -8, 88 }, { -16, 80 }, { -20, 65 }, { -16, 50 }, { -8, 35 }, { 0, 20 }, { 0, 10 }, { 0, 0 } };
        node.WayPointDirect = new Vector3[loop.GetLength(0)];
        node.WayPointRevers = new Vector3[loop.GetLength(0)];
        for (int i = 0; i < loop.GetLength(0); i++)
        {
            node.WayPointDirect[i] = new Vector3(loop[i, 0], 0, loop[i, 1]);
            node.WayPointRevers[i] = new Vector3(loop[i, 0], 0, -loop[i, 1]);
        }
        return node;
    }

    /// <summary>
    /// A straight node along its local +z, a waypoint every 10 units, the revers points the same
    /// in the other order.
    /// </summary>
    static SubwayNode Node(string name, NodeType type, float length)
    {
        var node = Obj(name).AddComponent<SubwayNode>();
        Engine.MakePrefab(node.gameObject);
        node.type = type;
        int count = (int)(length / 10) + 1;
        node.WayPointDirect = new Vector3[count];
        node.WayPointRevers = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            node.WayPointDirect[i] = new Vector3(0, 0, i * 10);
            node.WayPointRevers[count - 1 - i] = node.WayPointDirect[i];
        }
        return node;
    }

    /// <summary>
    /// Three cars under an inactive parent, linked front (next) to back (prev); returns the first.
    /// </summary>
    static Train Cars(int line)
    {
        var parent = Obj("Train" + line, null, false).transform;
        Train first = null, ahead = null;
        for (int i = 0; i < 3; i++)
        {
            var car = Obj("Car" + line + "_" + (i + 1), parent, true, 0, 0, -1 - 20 * i).AddComponent<Train>();
            car.tag = "EnterCarriage";
            var box = car.gameObject.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 2, -10);
            box.size = new Vector3(3, 4, 20);
            car.gameObject.AddComponent<Animator>();
            car.backward = Obj("Backward", car.transform, true, 0, 0, -20).transform;
            var body = Obj("Body", car.transform).AddComponent<MeshRenderer>();
            car.meshes = new[] { body };
            // Lines from 4 on nest the doors one level deeper; the door lists are named after the
            // side that PassangerSpot asks for, the one opposite the platform flag.
            var doors = Obj("Doors", line >= 4 ? body.transform : car.transform).transform;
            car.left_doors = new[] { Door("DoorR1", doors, 1.5f, -5), Door("DoorR2", doors, 1.5f, -15) };
            car.right_doors = new[] { Door("DoorL1", doors, -1.5f, -5), Door("DoorL2", doors, -1.5f, -15) };
            car.interior = Obj("Interior", car.transform, false);
            Obj("Seats", car.interior.transform, true, 0, 1, -10).AddComponent<MeshRenderer>();
            car.inner_spawn_points = new[] { Obj("InnerSpawn", car.transform, true, 0, 1, -10).transform };
            car.cabin = Obj("Cabin", car.transform, true, 0, 1, -2);
            car.cabin.AddComponent<MeshCollider>().enabled = false;
            car.cabin.AddComponent<MeshRenderer>().enabled = false;
            foreach (var part in new[] { "Dashboard", "Seat", "Levers", "Window" })
                Obj(part, car.cabin.transform);
            car.cabinLookPoint = Obj("CabinLookPoint", car.transform, true, 0, 2, -1).transform;
            if (i == 0)
            {
                car.gameObject.AddComponent<RCCEnterExitCar>();
                Trigger("EnterTrain", car.transform);
                Trigger("EnterCabine", car.transform).enabled = false;
                first = car;
            }
            car.next = ahead;
            if (ahead != null)
                ahead.prev = car;
            ahead = car;
        }
        return first;
    }

    static Transform Door(string name, Transform doors, float x, float z)
    {
        var door = Obj(name, doors, true, x, 1, z).transform;
        Obj("Leaf", door).AddComponent<MeshRenderer>();
        return door;
    }

    /// <summary>
    /// The cab door's trigger: it covers the cab and the platform beside it.
    /// </summary>
    static BoxCollider Trigger(string tag, Transform car)
    {
        var trigger = Obj(tag, car);
        trigger.tag = tag;
        var box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(1, 1, -4);
        box.size = new Vector3(5, 3, 8);
        return box;
    }
    #endregion

    #region Helpers
    static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Click(string name, Transform parent, Action click)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        if (click != null)
            button.onClick.AddListener(() => click());
        return button;
    }

    static AudioSource Sound(string name, Transform parent, float length)
    {
        var source = Obj(name, parent).AddComponent<AudioSource>();
        // Unity's AudioClip has no public constructor that takes a name and a length, so a clip
        // can only be made through AudioClip.Create; here the clip is built directly from these
        // two values.
        source.clip = new AudioClip(name, length);
        return source;
    }

    static void Show(GameObject hide, GameObject show)
    {
        hide.SetActive(false);
        show.SetActive(true);
    }
    #endregion
}
