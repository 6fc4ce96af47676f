/*
 * Builds the scenes in code. Register maps each of the three scene names of XPSettings to a
 * builder, and Engine runs that builder each time the scene loads. Obj, Label and At make the
 * objects. Menu and Rugby add components and hand each one the references it needs: the panels to
 * UIManager, the lives to Lives, and the ball to GameManager. While a builder runs, Engine holds
 * back Awake and OnEnable, then wakes the active objects in the order they were created, so the
 * building order here is also the waking order.
 */
using TextFx.LegacyContent;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three scenes of XPSettings, built in code as their scene files would hold them: the objects,
/// their components and inspector values, and the prefabs. Positions are in metres; the goal line
/// is z = 0 and the ball is kicked toward +z.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Read each time the game scene is built, so a change takes effect at the next load. It picks
    /// the set of goal boxes and is copied to GameManager.
    /// </summary>
    public static GameManager.GameType gameType = GameManager.GameType.afl;
    /// <summary>
    /// The launcher's mask becomes 1 &lt;&lt; 8 = 256, so its downward rays see only the terrain
    /// box. The goal boxes and the ball stay on layer 0.
    /// </summary>
    const int terrainLayer = 8;

    public static void Register()
    {
        Engine.AddScene(XPSettings.sceneLoader, () => Obj("Loader").AddComponent<XPLoader>());
        Engine.AddScene(XPSettings.sceneMenuMain, Menu);
        Engine.AddScene(XPSettings.sceneGame, Rugby);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        // Every object gets a RectTransform. Transform keeps world positions, so a parent only
        // groups its children; the start's screen print uses the parent's name to put labels on
        // one line.
        var g = new GameObject(name, typeof(RectTransform));
        // The parent is set before SetActive, so a child of an inactive object is inactive in the
        // hierarchy from the start.
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject At(string name, GameObject parent, float x, float y, float z)
    {
        GameObject g = Obj(name, parent);
        // This is a world position, whatever the parent is.
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static void Menu()
    {
        var menu = Obj("Menu_Manager").AddComponent<MenuScript>();
        // For example, Time Attack pays 10000, 5000 and 2500 and costs 1000. The menu starts on
        // that first item.
        menu.items = new[] { Item("Time Attack", 10000, 5000, 2500, 1000), Item("Sudden Death", 20000, 10000, 5000, 2500), Item("VS", 50000, 25000, 10000, 5000) };
        menu.currentCar = menu.items[0];
        var stats = Obj("RaceStats").AddComponent<RaceStatsUI>();
        // The labels start empty, and the screen print skips empty text, so RaceStats shows no
        // line until they are filled.
        stats.raceName = Label("Name", stats.gameObject, "");
        stats.firstPrize = Label("FirstPrize", stats.gameObject, "");
        stats.secondPrize = Label("SecondPrize", stats.gameObject, "");
        stats.thirdPrize = Label("ThirdPrize", stats.gameObject, "");
        stats.cost = Label("Cost", stats.gameObject, "");
    }

    static GameObject Item(string name, int first, int second, int third, int cost)
    {
        var stats = Obj(name).AddComponent<LevelStats>();
        stats.itemName = name;
        stats.firstPrize = first;
        stats.secondPrize = second;
        stats.thirdPrize = third;
        stats.cost = cost;
        return stats.gameObject;
    }

    static void Rugby()
    {
        GameObject canvas = Obj("Canvas");
        GameObject hud = Obj("HUD", canvas);
        var score = Label("Score", hud, "Score : 0").gameObject.AddComponent<Score>();
        Label("CountDown", hud, "").gameObject.AddComponent<CountDown>();
        Label("Wind", hud, "");
        Label("WindLeft", hud, "<< wind");
        Label("WindRight", hud, "wind >>");
        // Fire and StreakText start hidden. Their objects are handed to StreakOn below.
        Text fire = Label("Fire", hud, "~~ FIRE ~~", false);
        Text streakText = Label("StreakText", hud, "", false);
        streakText.gameObject.AddComponent<ScoreStreakFlash>().textString = "STREAK!";
        GameObject goalText = Obj("GoalText", canvas);
        goalText.AddComponent<EffectManager>();
        goalText.AddComponent<PlayTextFX>().text = "GOAL!";

        var ui = Obj("UIManager").AddComponent<UIManager>();
        ui.hudPanel = hud;
        // The start command hides this panel after GameManager.StartGame.
        ui.gameStartPanel = Label("Start", canvas, "Type start to play").gameObject;
        ui.pausePanel = Label("Pause", canvas, "PAUSED (resume, menu)", false).gameObject;
        ui.helpTipsPanel = Label("Help", canvas, "Swipe up to kick: kick DX DY. Goals between the posts score 6, beside them 1 (rugby: 2 over the bar).", false).gameObject;
        ui.gameOverPanel = Obj("GameOver", canvas, false);
        ui.scoreLabelGameOver = Label("FinalScore", ui.gameOverPanel, "");
        ui.cashLabelGameOver = Label("Cash", ui.gameOverPanel, "");
        ui.gameOverButtons = Label("Buttons", ui.gameOverPanel, "menu | reload | store | quit").gameObject;
        ui.infoLabel = Label("Info", canvas, "");

        // The whole sudden-death group, with its five life labels, starts inactive. GameManager
        // gets it below.
        GameObject suddenDeath = Obj("SuddenDeath", canvas, false);
        var lives = suddenDeath.AddComponent<Lives>();
        lives.scoreScript = score;
        lives.live1 = Label("Life1", suddenDeath, "(life)", false).gameObject;
        lives.live2 = Label("Life2", suddenDeath, "(life)", false).gameObject;
        lives.live3 = Label("Life3", suddenDeath, "(life)", false).gameObject;
        lives.live4 = Label("Life4", suddenDeath, "(life)", false).gameObject;
        lives.live5 = Label("Life5", suddenDeath, "(life)", false).gameObject;

        var streak = Obj("Streak").AddComponent<StreakOn>();
        streak.gameObject.AddComponent<AudioSource>();
        streak.fire = fire.gameObject;
        streak.streakText = streakText.gameObject;
        Obj("SoundGameOver").AddComponent<AudioSource>();
        // Before the ball, so the kick distances are raised before Shoot draws the next spot.
        var difficulty = Obj("Difficulty").AddComponent<IncreaseDifficulty>();
        Obj("ResetAFL").AddComponent<ResetAFL>();

        // Placed 25 m back, inside Shoot's default range of 20 to 30. Kinematic, so it stays put
        // until a kick. Its collider is what lets the frame loop test it against the goal
        // triggers.
        GameObject ball = At("Ball", null, 0, 0, -25);
        ball.AddComponent<Rigidbody>().isKinematic = true;
        ball.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        ball.AddComponent<SpinRugbyBall>();
        difficulty.shoot = ball.AddComponent<Shoot>();

        // AFL: the six-point box spans x −3.2 to 3.2, and the one-point boxes span −9.6 to −3.2
        // and 3.2 to 9.6, with no gap between them. Rugby: one box 5.6 m wide, starting at the
        // crossbar height.
        if (gameType == GameManager.GameType.afl)
        {
            // Goal posts 6.4 m apart, behind posts 6.4 m out on each side.
            Goal(Area.AFL_SIX, 0, 6.4f, 0);
            Goal(Area.AFL_ONE, -6.4f, 6.4f, 0);
            Goal(Area.AFL_ONE, 6.4f, 6.4f, 0);
        }
        else
        {
            Goal(Area.Normal, 0, 5.6f, XPSettings.goalLineHeight);
        }

        // A 200 × 1 × 200 box centred at the origin, so its top is at y = 0.5. A downward sample
        // anywhere within 100 m of the centre finds that height.
        GameObject terrain = At("Terrain", null, 0, 0, 0);
        terrain.layer = terrainLayer;
        terrain.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

        // Inactive until GameManager turns the VS group on.
        GameObject vs = Obj("VS", null, false);
        GameObject cpu = Obj("CPU", vs);
        cpu.AddComponent<AudioSource>().clip = new AudioClip();
        var launcher = cpu.AddComponent<ProjectileLauncher>();
        var vsMode = cpu.AddComponent<VSMode>();
        // The AI targets sit at z = 10. The hits at x −1.5, 0 and 1.5 lie inside the AFL six span
        // (|x| < 3.2) and the rugby span (|x| < 2.8). The misses at ±12 lie outside every goal
        // box, whose outer edge is 9.6.
        vsMode.aiPos = At("AIPos", vs, 0, 0.5f, -30);
        vsMode.aiHit = new[] { At("Hit1", vs, -1.5f, 0, 10), At("Hit2", vs, 0, 0, 10), At("Hit3", vs, 1.5f, 0, 10) };
        vsMode.aiMissLeft = new[] { At("MissLeft", vs, -12, 0, 10) };
        vsMode.aiMissRight = new[] { At("MissRight", vs, 12, 0, 10) };
        launcher.player = vsMode.aiPos;
        launcher.terrainLayerMask = 1 << terrainLayer;
        launcher.minAmountOfProjectiles = 1;
        launcher.maxAmountOfProjectiles = 2;
        launcher.minIntervalBetweenEmissions = 6;
        launcher.maxIntervalBetweenEmissions = 9;
        // Prefab takes these objects out of the scene, so they never run or show themselves; the
        // launcher clones them.
        launcher.cannonShotPS = Engine.Prefab(new GameObject("CannonShot"));
        launcher.projectilePrefab = Engine.Prefab(new GameObject("CPUBall"));
        launcher.projectilePrefab.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        launcher.projectilePrefab.AddComponent<Renderer>();
        launcher.projectilePrefab.AddComponent<Projectile>();
        // Registered under its name so that Resources.Load("PlanePrefab") finds it.
        Engine.Prefab(new GameObject("PlanePrefab"), "PlanePrefab").AddComponent<Renderer>();
        Label("CPUScore", vs, "Score : 0").gameObject.AddComponent<ScoreCPU>();
        GameObject cpuText = Obj("CPUText", vs);
        cpuText.AddComponent<EffectManager>();
        cpuText.AddComponent<PlayTextFXCPU>().text = "CPU SCORES!";

        // Created last, so it wakes after every other active object in the scene.
        var gm = Obj("GameManager").AddComponent<GameManager>();
        gm.ads = gm.gameObject.AddComponent<XPRandomAd>();
        gm.gameType = gameType;
        gm.Player = ball;
        gm.vsMode = vs;
        gm.suddenDeath = suddenDeath;
    }

    /// <summary>A trigger box 2 m deep behind the goal line, from bottom up.</summary>
    static void Goal(Area area, float x, float width, float bottom)
    {
        // The centre height is bottom + 50 and the box is 100 high, so it spans bottom to bottom +
        // 100. The centre z is 1 and the depth is 2, so it spans z = 0 to 2, just past the goal
        // line.
        GameObject goal = At("Goal " + area, null, x, bottom + 50, 1);
        var box = goal.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(width, 100, 2);
        goal.AddComponent<GoalDetermine>().area = area;
    }
}
