/*
 * Drives the game headlessly through xUnit facts: each test opens a scene, advances frames with
 * Engine.Frame or Program.Run, sends text commands through Program.Do, then checks labels, scene
 * objects, physics and scores. MenuTests goes through the loader into the main menu, while every
 * GameTests fact calls Play.Open for a chosen mode and usually sends start before kicks count.
 * Game state sits in statics such as Score.score, ScoreCPU.score, GameManager.hasGameStarted,
 * Physics.gravity, AudioListener.volume and PlayerPrefs, so tests that change shared flags set
 * them back. Some checks depend on call order, such as GameOver, then a real sleep, then a frame
 * run before the result labels are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TextFx.LegacyContent;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Turns off Program.realTime, registers the scenes and opens the loader with the main menu
    /// queued as its next level, so callers must still advance frames before the menu appears.
    /// </summary>
    static void Boot()
    {
        Program.realTime = false;
        Scenes.Register();
        XPSettings.CurrentLevelToLoad = XPSettings.sceneMenuMain;
        Application.LoadLevel(XPSettings.sceneLoader);
    }

    [Fact]
    public void LoaderFillsItsBarThenOpensTheMenu()
    {
        Boot();
        var widths = new List<float>();
        // Runs at most 60 frames, stopping once the menu has loaded, and collects the width of
        // each bar drawn in every frame.
        for (int i = 0; i < 60 && Application.loadedLevelName != XPSettings.sceneMenuMain; i++)
        {
            Engine.Frame();
            widths.AddRange(GUI.drawn.Select(bar => bar.width));
        }
        Assert.Equal(XPSettings.sceneMenuMain, Application.loadedLevelName);
        // The bar must be sampled more than five times and end wider than it began; comparing with
        // the sorted list requires the widths never to shrink along the way.
        Assert.True(widths.Count > 5 && widths[0] < widths[^1]);
        Assert.Equal(widths.OrderBy(w => w), widths);
    }

    [Fact]
    public void MenuShowsTheSelectionAndPlaysItsMode()
    {
        Boot();
        // One second of frames lets the menu show its first selection, Time Attack.
        Program.Run(1);
        Assert.Equal("Name : Time Attack", Play.Label("Name"));
        Assert.Equal("First Prize : $10,000", Play.Label("FirstPrize"));
        Assert.Equal("Cost : $ 1,000", Play.Label("Cost"));
        Program.Do("next");
        Assert.Equal("Name : Sudden Death", Play.Label("Name"));
        // From Sudden Death, two steps back pass Time Attack and reach VS, so VS comes before Time
        // Attack in the order.
        Program.Do("prev");
        Program.Do("prev");
        Assert.Equal("Name : VS", Play.Label("Name"));
        // Game commands get an Unknown reply in the menu, and a wait whose argument is not a
        // number is reported as Malformed; the later play still starts VS, so neither moves the
        // selection.
        Assert.StartsWith("Unknown", Program.Do("kick 0 200"));
        Assert.StartsWith("Malformed", Program.Do("wait soon"));
        // play opens the game scene in the selected mode and start begins it.
        Program.Do("play");
        Program.Do("start");
        Assert.Equal(XPSettings.sceneGame, Application.loadedLevelName);
        Assert.Equal(GameManager.GameMode.vs, GameManager.Instance.gameMode);
        Assert.NotNull(GameObject.Find("CPUScore"));
    }
}

public class GameTests
{
    [Fact]
    public void GameWaitsUntilStartedThenPausesAndShowsHelp()
    {
        Play.Open("Time Attack");
        // Before start, a kick leaves the ball on its spot at z = -25.
        Program.Do("kick 0 200");
        Assert.Equal(new Vector3(0, 0, -25), Play.Ball.transform.position);
        Program.Do("start");
        Assert.True(GameManager.hasGameStarted);
        Assert.Null(GameObject.Find("Start"));
        // The clock stands still while paused: after two seconds paused, resuming and one more
        // second, the countdown reads 59, not 57.
        Program.Do("pause");
        Program.Do("wait 2");
        Assert.NotNull(GameObject.Find("Pause"));
        Assert.Equal("", Play.Label("CountDown"));
        // help toggles its panel while the pause screen is up: the first call shows it, the second
        // hides it.
        Program.Do("help");
        Assert.NotNull(GameObject.Find("Help"));
        Program.Do("help");
        Assert.Null(GameObject.Find("Help"));
        Program.Do("resume");
        Program.Do("wait 1");
        Assert.Null(GameObject.Find("Pause"));
        Assert.Equal("TIME : 59", Play.Label("CountDown"));
    }

    [Fact]
    public void QuickStartStartsAtOnceAndNoSoundMutes()
    {
        Play.Open("Time Attack");
        Application.LoadLevel(XPSettings.sceneGame);
        // The flags are set after one frame of the reloaded scene, and 0.2 s with no start command
        // is then enough to see the game start and the sound muted.
        Engine.Frame();
        GameManager.Instance.quickStart = true;
        GameManager.Instance.noSound = true;
        Program.Run(0.2f);
        Assert.True(GameManager.hasGameStarted);
        Assert.Equal(0, AudioListener.volume);
        // AudioListener.volume is global, so it is put back to 1 for the tests that follow.
        AudioListener.volume = 1;
    }

    [Fact]
    public void SwipeUpKicksTheBallSpinningUnderGravity()
    {
        Play.Open("Time Attack");
        Program.Do("start");
        // A downward swipe of -100 does not launch the ball, which stays kinematic.
        Program.Do("kick 0 -100");
        var body = Play.Ball.GetComponent<Rigidbody>();
        Assert.True(body.isKinematic);
        // A 30 by 200 swipe gives 3 sideways, 20 forward, 7 to 9 upward and a spin of magnitude
        // 100, and the ball has already moved right, up and forward from its spot.
        Program.Do("kick 30 200");
        Assert.Equal(100, body.angularVelocity.magnitude, 3);
        Assert.Equal(3, body.velocity.x, 3);
        Assert.Equal(20, body.velocity.z, 3);
        Assert.InRange(body.velocity.y, 7, 9);
        Vector3 inFlight = Play.Ball.transform.position;
        Assert.True(inFlight.x > 0 && inFlight.y > 0 && inFlight.z > -25);
    }

    [Fact]
    public void GoalsScoreByTheirArea()
    {
        Play.Open("Time Attack");
        Program.Do("start");
        // A kick at x = 0 is worth 6 and one at x = 6.4 adds 1, giving 7; in a rugby game the same
        // central kick is worth 2.
        Play.KickAt(0);
        Assert.Equal("Score : 6", Play.Label("Score"));
        Assert.Equal("GOAL!", GameObject.Find("GoalText").GetComponent<EffectManager>().text);
        Play.KickAt(6.4f);
        Assert.Equal("Score : 7", Play.Label("Score"));
        Play.Open("Time Attack", GameManager.GameType.rugby);
        Program.Do("start");
        Play.KickAt(0);
        Assert.Equal("Score : 2", Play.Label("Score"));
    }

    [Fact]
    public void ThreeGoalsInARowLightTheStreakAndAMissAfterFiveSecondsPutsItOut()
    {
        Play.Open("Time Attack");
        Program.Do("start");
        Play.KickAt(0);
        Play.KickAt(0);
        Assert.Null(GameObject.Find("Fire"));
        // The streak lights on the third goal in a row, not the second.
        Play.KickAt(0);
        Assert.NotNull(GameObject.Find("Fire"));
        Assert.NotNull(GameObject.Find("StreakText"));
        Assert.True(GameObject.Find("Streak").GetComponent<AudioSource>().isPlaying);
        // A kick at x = 40 misses: the ball is still free after 3 s and kinematic again by 3.5 s,
        // the fire is out, and the score stays at 18, three goals of 6.
        Play.KickAt(40);
        Program.Run(3);
        Assert.False(Play.Ball.GetComponent<Rigidbody>().isKinematic);
        Program.Run(0.5f);
        Assert.True(Play.Ball.GetComponent<Rigidbody>().isKinematic);
        Assert.Null(GameObject.Find("Fire"));
        Assert.Equal(18, Score.score);
    }

    [Fact]
    public void DifficultyAndWindRiseWithTheScore()
    {
        Play.Open("Time Attack");
        Program.Do("start");
        var shoot = Play.Ball.GetComponent<Shoot>();
        // A score of 1 leaves the spread at -20 and no wind; the next goal, reaching 7, widens the
        // kick spot to ±35 sideways and 25 to 50 deep, with a 2 to 4 sideways wind shown with two
        // decimals.
        Play.KickAt(6.4f);
        Assert.Equal(-20, shoot._distanceMinX);
        Assert.Equal(0, Physics.gravity.x);
        Play.KickAt(0);
        Assert.Equal((-35f, 35f, 25f, 50f), (shoot._distanceMinX, shoot._distanceMaxX, shoot._distanceMinZ, shoot._distanceMaxZ));
        Assert.InRange(Math.Abs(Physics.gravity.x), 2, 4);
        Assert.Equal("Wind : " + Physics.gravity.x.ToString("F2") + "m/s", Play.Label("Wind"));
        Vector3 spot = Play.Ball.transform.position;
        Assert.True(Math.Abs(spot.x) <= 35 && -spot.z >= 25 && -spot.z <= 50);
        Program.Run(4);
        // After 4 s the wind sign for the side the wind blows toward is shown and the other is
        // not.
        Assert.NotNull(GameObject.Find(Physics.gravity.x > 0 ? "WindRight" : "WindLeft"));
        Assert.Null(GameObject.Find(Physics.gravity.x > 0 ? "WindLeft" : "WindRight"));
        // A third goal, reaching 13, moves the range to ±50 sideways and 30 to 40 deep.
        Play.KickAt(0);
        Assert.Equal((-50f, 50f, 30f, 40f), (shoot._distanceMinX, shoot._distanceMaxX, shoot._distanceMinZ, shoot._distanceMaxZ));
    }

    [Fact]
    public void ClockCountsDownThenBuzzesAndEndsTheGameASecondLater()
    {
        Play.Open("Time Attack");
        Program.Do("start");
        // Time Attack runs 60 s: after 1 s the clock reads 59, at 60 s it reads 1 with the
        // game-over sound playing, and one second later the game-over screen shows and the game
        // stops.
        Program.Run(1);
        Assert.Equal("TIME : 59", Play.Label("CountDown"));
        Program.Run(59);
        Assert.Equal("TIME : 1", Play.Label("CountDown"));
        Assert.True(GameObject.Find("SoundGameOver").GetComponent<AudioSource>().isPlaying);
        Assert.Null(GameObject.Find("GameOver"));
        Program.Run(1);
        Assert.NotNull(GameObject.Find("GameOver"));
        Assert.False(GameManager.hasGameStarted);
    }

    [Fact]
    public void SuddenDeathGainsALifeOnAStreakLosesOneOnAMissAndEndsAtNone()
    {
        Play.Open("Sudden Death");
        Program.Do("start");
        // Lives are counted as Text objects whose names start with Life.
        int Lives() => Engine.All<Text>().Count(t => t.name.StartsWith("Life"));
        Assert.Equal(3, Lives());
        Assert.Equal("", Play.Label("CountDown"));
        // Three goals in a row raise lives from 3 to 4; each of four misses then costs one after 5
        // s, and the game ends only after the fourth.
        Play.KickAt(0);
        Play.KickAt(0);
        Play.KickAt(0);
        Assert.Equal(4, Lives());
        for (int misses = 1; misses <= 4; misses++)
        {
            Assert.Null(GameObject.Find("GameOver"));
            Play.KickAt(80);
            Program.Run(5);
            Assert.Equal(4 - misses, Lives());
        }
        Assert.NotNull(GameObject.Find("GameOver"));
    }

    [Fact]
    public void ComputerScoresTwoOnAHitAndItsBallsLandWithTheirShadows()
    {
        // A fixed seed makes the computer's shots repeat from run to run.
        UnityEngine.Random.InitState(7);
        Play.Open("VS");
        Program.Do("start");
        int landed = 0, scored = 0;
        bool cheered = false;
        var labelDue = new Queue<(int frame, int score)>();
        var balls = new Dictionary<Projectile, Vector3>();
        var fired = new Dictionary<Projectile, int>();
        var shadows = new Dictionary<GameObject, (Vector3 at, float alpha)>();
        // 900 frames, 30 s by the test's own count of 30 frames a second, watching each CPU score
        // change, ball and shadow.
        for (int frame = 0; frame < 30 * 30; frame++)
        {
            int before = ScoreCPU.score;
            Engine.Frame();
            if (ScoreCPU.score != before)
            {
                // Each CPU hit adds exactly 2, but the label lags: it is checked 61 frames later
                // and must by then show at least that score.
                Assert.Equal(before + 2, ScoreCPU.score);
                Assert.NotEqual("Score : " + ScoreCPU.score, Play.Label("CPUScore"));
                labelDue.Enqueue((frame + 61, ScoreCPU.score));
                scored++;
            }
            if (labelDue.Count > 0 && labelDue.Peek().frame == frame)
                Assert.True(int.Parse(Play.Label("CPUScore").Substring(8)) >= labelDue.Dequeue().score);
            // Records whether the CPU text showed its message at any point in the run.
            cheered |= GameObject.Find("CPUText").GetComponent<EffectManager>().text == "CPU SCORES!";
            // A ball that lands is removed with its shadow, which lies at its target.
            var nowBalls = Engine.All<Projectile>();
            var nowShadows = Engine.All<Renderer>().Select(r => r.gameObject).Where(g => g.name == "PlanePrefab(Clone)").ToList();
            var goneShadows = shadows.Keys.Except(nowShadows).ToList();
            var goneBalls = balls.Keys.Except(nowBalls).ToList();
            // One emission loop: a ball, then 6 to 9 s until the next.
            foreach (Projectile ball in nowBalls.Except(balls.Keys))
            {
                // A new ball needs at least 180 frames since the latest one fired, the 6 s lower
                // bound of the gap.
                Assert.True(fired.Count == 0 || frame - fired.Values.Max() >= 6 * 30);
                fired[ball] = frame;
            }
            // Balls and their shadows must vanish together, in equal numbers in the same frame.
            Assert.Equal(goneBalls.Count, goneShadows.Count);
            foreach (Projectile ball in goneBalls)
            {
                // The 40 m flight takes about 0.4 s at full speed, slowed down only at its end.
                Assert.InRange(frame - fired[ball], 10, 20);
                // The ball's last seen position must lie within 5 of a vanished shadow that was
                // still more than half opaque.
                Assert.Contains(goneShadows, s => (balls[ball] - shadows[s].at).magnitude < 5 && shadows[s].alpha > 0.5f);
            }
            landed += goneBalls.Count;
            // Positions and alphas are taken after the checks, so the next frame compares against
            // this one.
            balls = nowBalls.ToDictionary(b => b, b => b.transform.position);
            shadows = nowShadows.ToDictionary(g => g, g => (g.transform.position, g.GetComponent<Renderer>().material.color.a));
        }
        Assert.True(landed >= 3 && scored >= 2 && cheered);

        // Shooting without a break and with no terrain under the targets, each shot is skipped
        // and the frames go on.
        Play.Open("VS");
        Program.Do("start");
        var launcher = Engine.All<ProjectileLauncher>()[0];
        launcher.emissionType = ProjectileEmissionType.EmitContinuously;
        launcher.terrainLayerMask = 0;
        // Running on a task with a 5000 ms wait turns a hang into a failed assert instead of a
        // stuck run.
        Assert.True(Task.Run(() => Program.Run(1)).Wait(5000));
        Assert.Empty(Engine.All<Projectile>());
    }

    [Fact]
    public void VsGameOverSaysWonTieOrLost()
    {
        // With the player on 6, a CPU score of 4 is a win paying $120, while a tie at 6 or a loss
        // at 8 pays $60, the plain 6 × 10.
        foreach (var (cpu, info, cash) in new[] { (4, "You won! Cash Bonus!", "Money : $120"), (6, "A tie!", "Money : $60"), (8, "You lost", "Money : $60") })
        {
            Play.Open("VS");
            Score.score = 6;
            ScoreCPU.score = cpu;
            GameManager.Instance.GameOver();
            // The result labels are read only after 1.1 s of real sleep plus 0.1 s of frames.
            Thread.Sleep(1100);
            Program.Run(0.1f);
            Assert.Equal(info, Play.Label("Info"));
            Assert.Equal(cash, Play.Label("Cash"));
        }
    }

    [Fact]
    public void GameOverAddsScoreTimesTenAndCoinsToThePlayersMoney()
    {
        Play.Open("Time Attack");
        Program.Do("start");
        Play.KickAt(0);
        // One goal of 6 plus two coins gives $80: 6 × 10 = 60 and 20 from the coins, added to the
        // stored money.
        Program.Do("coin");
        Program.Do("coin");
        int before = ConfigurationDirector.Player.Money;
        GameManager.Instance.GameOver();
        Thread.Sleep(1100);
        Program.Run(0.1f);
        Assert.Equal("Score : 6", Play.Label("FinalScore"));
        Assert.Equal("Money : $80", Play.Label("Cash"));
        Assert.Equal(before + 80, ConfigurationDirector.Player.Money);
        // One coin collected with the static isBoughtVersion flag set leaves collectedMoney at 50;
        // the flag is cleared straight after.
        XPSettings.isBoughtVersion = true;
        Program.Do("coin");
        XPSettings.isBoughtVersion = false;
        Assert.Equal(50, GameManager.Instance.collectedMoney);
    }

    [Fact]
    public void BestScoreKeepsTheHigherOfTwoGames()
    {
        // Stored preferences are wiped first so the best score starts at 0.
        PlayerPrefs.DeleteAll();
        Play.Open("Time Attack");
        Assert.Equal(0, GameManager.Instance.GetBestScore());
        Program.Do("start");
        Play.KickAt(0);
        GameManager.Instance.GameOver();
        Program.Do("reload");
        Program.Do("start");
        Play.KickAt(6.4f);
        GameManager.Instance.GameOver();
        // Scores of 6 and then 1 after reload leave the best at 6.
        Assert.Equal(6, GameManager.Instance.GetBestScore());
    }

    [Fact]
    public void ReloadStoreInfoMenuAndQuitDoWhatTheirButtonsSay()
    {
        Play.Open("Time Attack");
        Program.Do("start");
        Play.KickAt(0);
        UIManager.Instance.ShowInfo("Hello");
        Assert.Equal("Hello", Play.Label("Info"));
        // Text from ShowInfo clears by itself within 3 s.
        Program.Run(3);
        Assert.Equal("", Play.Label("Info"));
        Program.Do("reload");
        Assert.Equal(0, Score.score);
        Assert.NotNull(GameObject.Find("Start"));
        // store only prints what it opens, so console output is captured and the old writer
        // restored.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Program.Do("store");
        Console.SetOut(console);
        Assert.StartsWith("Opening https://", output.ToString());
        Program.Do("pause");
        // Leaving through menu from the pause screen must set Time.timeScale back to 1.
        Program.Do("menu");
        Assert.Equal(XPSettings.sceneMenuMain, Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Program.Do("play");
        Program.Do("start");
        Program.Do("kick 0 200");
        Assert.False(Play.Ball.GetComponent<Rigidbody>().isKinematic);
        Program.Do("quit");
        // Engine.quit is static, so it is cleared after the check.
        Assert.True(Engine.quit);
        Engine.quit = false;
    }
}
