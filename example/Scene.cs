/*
 * Builds a complete game scene in code and drives it from typed commands. Build clears shared
 * static state, creates the manager components, UI elements, sounds, car, camera, prefab templates
 * and three road pieces, and then advances one 1/60-second frame. Private serialized fields are
 * wired by reflection through Set. Command maps each verb to a manager call, a held button or a
 * timed run of the engine. Status reads the labels, saved values and visible panels back into one
 * line. The managers must exist before BuildUI, which writes into ui and rate, and the prefabs
 * must exist before the road pieces that reference them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that Unity would load, built in code the way the inspector wires it, with blank
/// placeholder art (objects with colliders and tags, no meshes), and the typed commands that stand
/// in for touches. The tests build this same scene.
/// </summary>
public class Scene
{
    public MainManager main;
    public GameManager gameManager;
    public UIManager ui;
    public RateManager rate;
    public MainCarManager carManager;
    public CarAttributes car;
    public CarSkin[] skins;
    public Animator explosion;
    public CameraManager cameraManager;
    public GaragePlatform garage;
    public List<RoadCreator> roadPieces = new List<RoadCreator>();
    public UIElement ratePanel;
    public Text scoreText, timeText, extraTimeText, counterText, endScoreText, endHighScoreText;
    public Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();

    /// <summary>Builds the scene and runs its first frame, as the engine does on start.</summary>
    public static Scene Build()
    {
        Engine.Reset();
        // GameState and AdGamePaused are static, so without this an earlier Build in the same
        // process would leave its state, such as paused or gameOver, in place.
        GameState.SetGameIdle();
        AdGamePaused.paused = false;
        Scene scene = new Scene();
        scene.BuildObjects();
        Engine.Frame(1f / 60f);
        return scene;
    }

    /// <summary>The inspector: sets a serialized field, public or private.</summary>
    static void Set(object target, string field, object value)
    {
        // GetField with NonPublic finds only private fields declared on that exact type, so the
        // loop climbs BaseType until some class declares the name. This is how "text", which is
        // private in UIElement, gets set on a PauseCounter or EndScreen. If no class declares the
        // name, type becomes null after System.Object, and the next GetField call throws
        // NullReferenceException.
        Type type = target.GetType();
        FieldInfo info = null;
        for (; info == null; type = type.BaseType)
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        info.SetValue(target, value);
    }

    /// <summary>
    /// Creates a named object under parent, or at the root when parent is null, at zero local
    /// position. Creating objects inactive is how screens and skins start hidden.
    /// </summary>
    static GameObject Object(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the collider so callers can still set isTrigger or center on it.
    /// </summary>
    static BoxCollider Box(GameObject go, string tag, Vector3 size)
    {
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    static GameObject Prefab(string name, string tag, Vector3 size)
    {
        GameObject go = Object(name);
        Engine.MarkPrefab(go);
        Box(go, tag, size);
        return go;
    }

    /// <summary>
    /// An obstacleY of zero means no height override. The tree passes 0, so useObstacleY is false;
    /// the policeman passes 1, so it is true with obstacleY 1.
    /// </summary>
    static GameObject SidePrefab(string name, string tag, float roadMargin, float obstacleY = 0f)
    {
        GameObject go = Prefab(name, tag, new Vector3(1f, 2f, 1f));
        SideObstacle side = go.AddComponent<SideObstacle>();
        side.roadMargin = roadMargin;
        side.useObstacleY = obstacleY != 0f;
        side.obstacleY = obstacleY;
        return go;
    }

    /// <summary>
    /// The vehicle's length runs along z, so the container's box is 2 wide, 1 high and 9 deep.
    /// </summary>
    static GameObject VehiclePrefab(string name, float length)
    {
        GameObject go = Prefab(name, "enemycar", new Vector3(2f, 1f, length));
        go.AddComponent<EnemyCar>().carY = 0.5f;
        return go;
    }

    UIElement Element(string name, Transform parent, bool withText = false)
    {
        return Element<UIElement>(name, parent, withText);
    }

    /// <summary>
    /// Elements start inactive. When withText is true, the new Text goes into UIElement's private
    /// text field, which SetText and SetValue write to.
    /// </summary>
    T Element<T>(string name, Transform parent, bool withText) where T : UIElement, new()
    {
        GameObject go = Object(name, parent, false);
        T element = go.AddComponent<T>();
        if (withText)
            Set(element, "text", go.AddComponent<Text>());
        return element;
    }

    /// <summary>
    /// The button object stays active, so it shows whenever its panel does. Its type goes into the
    /// private field that Update and StopPress switch on.
    /// </summary>
    HoldButton Button(string name, Transform parent, HoldButton.ButtonType type)
    {
        HoldButton button = Object(name, parent).AddComponent<HoldButton>();
        Set(button, "buttonType", type);
        return button;
    }

    void BuildObjects()
    {
        // All managers share one object, so MainManager's references and this class's shortcut
        // fields point at the same components.
        GameObject managers = Object("Managers");
        main = managers.AddComponent<MainManager>();
        main.gameManager = gameManager = managers.AddComponent<GameManager>();
        main.saveManager = managers.AddComponent<SaveManager>();
        main.uiManager = ui = managers.AddComponent<UIManager>();
        main.soundManager = managers.AddComponent<SoundManager>();
        main.admobManager = managers.AddComponent<AdmobManager>();
        main.leaderManager = managers.AddComponent<LeaderboardsManager>();
        main.rateManager = rate = managers.AddComponent<RateManager>();
        main.purchasesManager = managers.AddComponent<PurchasesManager>();
        AdmobManager ads = main.admobManager;
        ads.androidBannerID = ads.iosBannerID = "banner-unit";
        ads.androidInterstitialID = ads.iosInterstitialID = "interstitial-unit";
        ads.androidRewardVideoID = ads.iosRewardVideoID = "reward-video-unit";

        // BuildUI writes into ui and rate, so it must run after both are added above.
        BuildUI();
        // Each name is both the key in sounds and the name of the SoundManager field that Set
        // fills, so a name with no matching field makes Set throw.
        foreach (string name in new[] { "collisionCar", "explosionCar", "gameOver", "extraTime", "collectCoin" })
        {
            GameObject go = Object(name, managers.transform);
            GameSound sound = go.AddComponent<GameSound>();
            Set(sound, "audioSource", sounds[name] = go.AddComponent<AudioSource>());
            Set(main.soundManager, name, sound);
        }

        // The car: two skins, each with its own tuning.
        GameObject carObj = Object("Car");
        carObj.transform.position = new Vector3(2f, 0.5f, 0f);
        carManager = carObj.AddComponent<MainCarManager>();
        car = carObj.AddComponent<CarAttributes>();
        car.minSpeedSkin = new[] { 15f, 12f };
        car.maxSpeedSkin = new[] { 80f, 70f };
        car.accelSpeedSkin = new[] { 20f, 18f };
        car.brakeSpeedSkin = new[] { 5f, 6f };
        car.turnSpeedSkin = new[] { 0.2f, 0.2f };
        car.turnRotateSpeedSkin = new[] { 2f, 2.5f };
        skins = new CarSkin[2];
        for (int i = 0; i < skins.Length; i++)
        {
            GameObject skin = Object("Skin" + i, carObj.transform, false);
            skins[i] = skin.AddComponent<CarSkin>();
            // Each skin's trigger collider carries the Player tag, and every skin object starts
            // inactive.
            Box(skin, "Player", new Vector3(2f, 1f, 4f)).isTrigger = true;
        }
        Set(carManager, "carSkin", skins);
        Set(carManager, "carAttributes", car);

        explosion = Object("Explosion").AddComponent<Animator>();
        explosion.stateBehaviours.Add(new ExplosionScript());

        GameObject cameraObj = Object("Main Camera");
        cameraObj.tag = "MainCamera";
        // The camera sits 6 above and 12 behind the car's starting point at x 2 and faces it.
        cameraObj.transform.position = new Vector3(2f, 6f, -12f);
        cameraObj.transform.LookAt(carObj.transform.position);
        cameraObj.AddComponent<Camera>();
        cameraManager = cameraObj.AddComponent<CameraManager>();
        garage = Object("GaragePlatform").AddComponent<GaragePlatform>();

        GameObject middleLine = Object("MiddleLineTemplate");
        Engine.MarkPrefab(middleLine);
        middleLine.AddComponent<LineRenderer>();
        BuildPrefabs();
        // Road pieces must come after BuildPrefabs, because each piece copies the prefab fields it
        // is given.
        for (int i = 0; i < 3; i++)
            roadPieces.Add(BuildRoadPiece(i));

        // The first piece becomes the current one. listOfRoads gets its own copy of the list, so
        // later changes to roadPieces do not reach GameManager.
        Set(gameManager, "roadCreator", roadPieces[0]);
        gameManager.carManager = carManager;
        Set(gameManager, "listOfRoads", new List<RoadCreator>(roadPieces));
        Set(gameManager, "middleLineRendererTemp", middleLine);
        Set(gameManager, "explosionAnimator", explosion);
    }

    void BuildUI()
    {
        Transform canvas = Object("Canvas").transform;
        ui.titleScreen = Element("TitleScreen", canvas);
        ui.inGamePanel = Element("InGamePanel", canvas);
        Transform panel = ui.inGamePanel.transform;
        ui.gasButton = Button("GasButton", panel, HoldButton.ButtonType.gas);
        ui.leftButton = Button("LeftButton", panel, HoldButton.ButtonType.left);
        ui.rightButton = Button("RightButton", panel, HoldButton.ButtonType.right);
        ui.inGameScore = Element("Score", panel, true);
        ui.inGameTime = Element("Time", panel, true);
        // Score and time are switched on inside the still-inactive in-game panel, so they appear
        // as soon as the panel does.
        ui.inGameScore.SetActive();
        ui.inGameTime.SetActive();
        ui.pausePanel = Element("PausePanel", canvas);
        ui.notifsPanel = Element("NotificationsPanel", canvas);
        ui.extraTimeMessage = Element("ExtraTimeMessage", canvas, true);
        ui.collisionAnim = Element("CollisionAnim", canvas);
        ui.pauseCounter = Element<PauseCounter>("PauseCounter", canvas, true);
        ui.endScreen = Element<EndScreen>("EndScreen", canvas, true);
        // The end screen's own Text, added through withText, holds the run's score; this child
        // Text holds the best score.
        GameObject best = Object("HighScore", ui.endScreen.transform);
        Set(ui.endScreen, "highScoreText", endHighScoreText = best.AddComponent<Text>());
        ratePanel = Element("RatePanel", canvas);
        Set(rate, "ratePanel", ratePanel);
        GameObject coinIcon = Object("CollectedCoinIcon");
        Engine.MarkPrefab(coinIcon);
        Set(ui, "collectedCoinIcon", coinIcon);

        scoreText = ui.inGameScore.GetComponent<Text>();
        timeText = ui.inGameTime.GetComponent<Text>();
        extraTimeText = ui.extraTimeMessage.GetComponent<Text>();
        counterText = ui.pauseCounter.GetComponent<Text>();
        endScoreText = ui.endScreen.GetComponent<Text>();
    }

    /// <summary>
    /// Templates built once by BuildPrefabs and shared by all three road pieces.
    /// </summary>
    GameObject coin, tree, pillar, roadBlock, cow, policeman, stickman;
    GameObject[] vehicles;

    void BuildPrefabs()
    {
        coin = Prefab("Coin", "coin", new Vector3(1f, 1f, 1f));
        tree = SidePrefab("Tree", "tree", 0.5f);
        pillar = SidePrefab("Pillar", "stalp", 0.5f);
        roadBlock = SidePrefab("RoadBlock", "roadblock", 0.5f);
        cow = SidePrefab("Cow", "cow", 1f);
        policeman = SidePrefab("Policeman", "policeman", 0f, 1f);
        stickman = SidePrefab("Stickman", "stickman", 1f, 1f);
        vehicles = new[] { VehiclePrefab("Ambulance", 5f), VehiclePrefab("Bus", 8f), VehiclePrefab("Car", 4f),
            VehiclePrefab("Container", 9f), VehiclePrefab("Suv", 4.5f), VehiclePrefab("Truck", 7f) };
    }

    /// <summary>A road piece laid out as the editor does it: 50 points 10 apart, then its items.</summary>
    RoadCreator BuildRoadPiece(int index)
    {
        GameObject piece = Object("RoadPiece" + (index + 1));
        Engine.MarkPrefab(piece);
        RoadCreator road = piece.AddComponent<RoadCreator>();
        road.coin = coin;
        road.treeObstacle1 = tree;
        road.pillarObstacle1 = pillar;
        road.roadBlockObstacle1 = roadBlock;
        road.cowObstacle = cow;
        road.policeObstacle = policeman;
        road.stickmanObstacle = stickman;
        road.ambulanceEnemy = vehicles[0];
        road.busEnemy = vehicles[1];
        road.carEnemy = vehicles[2];
        road.containerEnemy = vehicles[3];
        road.suvEnemy = vehicles[4];
        road.truckEnemy = vehicles[5];
        piece.AddComponent<LineRenderer>();
        road.pathRenderer = piece.AddComponent<BezierLineRender>();
        road.pathRenderer.roadCreator = road;

        // With the list empty, the first point sits at the piece's position, z 0. AddPointAt(i -
        // 1) always appends after the last point: the second point goes defaultStep (10) along
        // forward, and each later one repeats the previous gap. This gives points at z 0, 10, ...,
        // 490.
        road.pathRenderer.AddPointAt(0);
        for (int i = 1; i < 50; i++)
            road.pathRenderer.AddPointAt(i - 1);
        List<BezierPoint> p = road.pathRenderer.bezierPoints;
        // o moves most items two points further along for each piece, so piece 2 (o = 4) puts its
        // coins at points 10, 11 and 12. The policeman at point 32 is not shifted, and the last
        // enemy car moves back instead, to 46, 44 and 42.
        int o = index * 2;
        p[6 + o].AddCoinRight();
        p[7 + o].AddCoinRight();
        p[8 + o].AddCoinLeft();
        p[12 + o].AddTree1Left();
        p[14 + o].AddPillar1Right();
        p[16 + o].AddTree1Right();
        p[17 + o].AddPillar1Left();
        p[24 + o].AddCowObstacleLeft();
        p[28 + o].AddStickmanRight();
        p[30 + o].AddRoadBlockRight();
        p[32].AddPoliceman();
        p[36 + o].AddEnemyCar(1 + index * 2, 1);
        p[46 - o].AddEnemyCar(2 + index * 2, 2);

        foreach (float side in new[] { -1f, 1f })
        {
            GameObject edge = Object(side < 0 ? "RoadSide_Left" : "RoadSide_Right", piece.transform);
            // With the default roadWidth of 8, the edges sit at x ±4.2. Each collider is 0.4 wide,
            // so its inner face lies at ±4, the road's edge. Its 500-long box, centred at z 245,
            // spans z −5 to 495, past the points at 0 to 490.
            edge.transform.localPosition = new Vector3(side * (road.roadWidth / 2f + 0.2f), 0f, 0f);
            Box(edge, "roadSide", new Vector3(0.4f, 2f, 500f)).center = new Vector3(0f, 0.5f, 245f);
        }
        return road;
    }

    /// <summary>The run's road, which GameManager builds under itself; null on the title screen.</summary>
    public Transform RoadsContainer()
    {
        // Searches only GameManager's direct children and returns the first one named
        // RoadsContainer.
        for (int i = 0; i < gameManager.transform.childCount; i++)
            if (gameManager.transform.GetChild(i).name == "RoadsContainer")
                return gameManager.transform.GetChild(i);
        return null;
    }

    static string Shown(UIElement element, string name)
    {
        // Uses activeSelf, not activeInHierarchy, so an element switched on inside a hidden parent
        // still counts as shown.
        return element.gameObject.activeSelf ? " " + name : "";
    }

    /// <summary>One line: state, score, time left, speed, car x and z, road, coins, best, plays, screens.</summary>
    public string Status()
    {
        Transform container = RoadsContainer();
        int pieces = 0;
        // Only children carrying a RoadCreator are counted, so other objects in the container do
        // not change pieces.
        for (int i = 0; container != null && i < container.childCount; i++)
            if (container.GetChild(i).GetComponent<RoadCreator>() != null)
                pieces++;
        Vector3 pos = car.transform.position;
        SaveManager save = main.saveManager;
        // The invariant culture keeps the decimal point a dot whatever the machine's locale.
        // screens is empty when nothing is shown, and each shown name starts with a space.
        return string.Format(CultureInfo.InvariantCulture,
            "state={0} score={1} time={2} speed={3:F1} x={4:F1} z={5:F1} pieces={6} coins={7} high={8} plays={9} screens:{10}",
            GameState.CurrentState(), scoreText.text, timeText.text, carManager.GetCarSpeed(), pos.x, pos.z, pieces,
            save.totalCoins.GetValue(), save.highScore.GetValue(), save.gameplayCount.GetValue(),
            Shown(ui.titleScreen, "title") + Shown(ui.inGamePanel, "in-game") + Shown(ui.pausePanel, "pause")
            + Shown(ui.pauseCounter, "counter") + Shown(ui.notifsPanel, "notifications") + Shown(ratePanel, "rate")
            + Shown(ui.endScreen, "end"));
    }

    public const string Help = "commands: play | gas S | left S | right S | wait S | control steer|tilt | tilt X S"
        + " | pause | resume | focus | close | rate | later | restart | menu | leaderboard | quit";

    /// <summary>Carries out one typed command and runs the frames it takes; false on quit.</summary>
    public bool Command(string line)
    {
        // Runs of spaces give no empty words. A blank line leaves verb empty, which falls to the
        // default case and prints Help.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        // Throws IndexOutOfRangeException when the word is missing and FormatException when it is
        // not a number; both are caught below. In gas, left and right the argument is parsed
        // before Hold runs, so a bad number never leaves a button pressed.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (verb)
            {
                case "quit": return false;
                case "play": main.StartGame(); break;
                case "gas": Hold(ui.gasButton, Number(1)); return true;
                case "left": Hold(ui.leftButton, Number(1)); return true;
                case "right": Hold(ui.rightButton, Number(1)); return true;
                case "wait": Engine.Run(Number(1)); return true;
                // Any word other than tilt selects 0; a missing word is caught as an index error.
                case "control": main.saveManager.userControl.SetValue(words[1] == "tilt" ? 1 : 0); break;
                case "tilt":
                    Input.touchCount = 1;
                    Input.acceleration = new Vector3(Number(1), 0f, 0f);
                    Engine.Run(Number(2));
                    Input.touchCount = 0;
                    Input.acceleration = Vector3.zero;
                    return true;
                case "pause": gameManager.PauseGame(); break;
                case "resume":
                    gameManager.DePauseGame();
                    // The pause counter shows 3, 2 and 1 one second apart. Running 3.1 seconds
                    // lets its last wait finish and the run resume before the status line is
                    // printed.
                    Engine.Run(3.1f);
                    return true;
                case "focus":
                    // Losing focus and then regaining it, back to back.
                    Engine.Focus(false);
                    Engine.Focus(true);
                    break;
                case "close":
                    ui.notifsPanel.SetInactive();
                    gameManager.ShowEndScreen();
                    break;
                case "rate": rate.RateNow(); break;
                case "later": rate.RateLater(); break;
                case "restart": gameManager.RestartGame(); break;
                case "menu": gameManager.GetMainMenu(); break;
                case "leaderboard": main.leaderManager.ShowLeaderboards(); break;
                default:
                    Console.WriteLine(Help);
                    return true;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(Help);
            return true;
        }
        // Verbs that already ran time with Engine.Run return early; the others get one 1/60-second
        // frame after their call.
        Engine.Frame(1f / 60f);
        return true;
    }

    void Hold(HoldButton button, float seconds)
    {
        // On release, HoldButton.StopPress brakes for gas and ends the turn for left and right, so
        // every hold ends in one of those.
        button.StartPress();
        Engine.Run(seconds);
        button.StopPress();
    }
}
