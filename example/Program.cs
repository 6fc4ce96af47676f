using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using TextFx.LegacyContent;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It registers the scenes, loads the first one, runs frames at
/// the game's frame rate, turns typed commands into button presses and input, and prints the
/// screen after each command.
/// </summary>
public static class Program
{
    /// <summary>Frames keep to the clock; the tests turn this off to run them at once.</summary>
    public static bool realTime = true;

    public static void Main(string[] args)
    {
        if (args.Contains("rugby")) Scenes.gameType = GameManager.GameType.rugby;
        Scenes.Register();
        Application.LoadLevel(XPSettings.sceneLoader);
        do
        {
            Run(0.2f);
            Console.WriteLine(ScreenText());
        } while (Application.loadedLevelName == XPSettings.sceneLoader);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>Carries out one typed command and returns the screen, or says why it can't.</summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        if (words.Length == 0 || numbers.Any(float.IsNaN)) return "Malformed command: " + line;
        GameManager game = Engine.All<GameManager>().FirstOrDefault();
        MenuScript menu = Engine.All<MenuScript>().FirstOrDefault();
        Action action = (words[0], numbers.Length) switch
        {
            ("start", 0) when game != null => () => { game.StartGame(); UIManager.Instance.gameStartPanel.SetActive(false); },
            ("pause", 0) when game != null => game.PauseGame,
            ("resume", 0) when game != null => game.UnPauseGame,
            ("help", 0) when game != null => game.ToggleHelp,
            ("coin", 0) when game != null => game.CollectCoinsAndAddCash,
            ("menu", 0) when game != null => game.QuitMenu,
            ("reload", 0) when game != null => game.ReloadGame,
            ("store", 0) when game != null => game.LoadStore,
            ("quit", 0) when game != null => game.QuitMac,
            ("kick", 2) when game != null => () => Kick(numbers[0], numbers[1]),
            ("next", 0) when menu != null => menu.Next,
            ("prev", 0) when menu != null => menu.Previous,
            ("play", 0) when menu != null => menu.Play,
            ("wait", 1) when numbers[0] >= 0 => () => Run(numbers[0]),
            _ => null
        };
        if (action == null) return "Unknown command here, or malformed: " + line;
        string level = Application.loadedLevelName;
        action();
        if (words[0] != "wait") Run(0.2f);
        // A scene that was loaded gets its first frames; the loader passes by itself.
        while (Application.loadedLevelName != level || level == XPSettings.sceneLoader)
        {
            level = Application.loadedLevelName;
            Run(0.2f);
        }
        return ScreenText();
    }

    /// <summary>A swipe from the lower middle of the screen: button down, then up DX, DY pixels away.</summary>
    static void Kick(float dx, float dy)
    {
        Input.Feed(new Vector3(Screen.width / 2, 100, 0), true);
        Engine.Frame();
        Input.Feed(new Vector3(Screen.width / 2 + dx, 100 + dy, 0), false);
        Engine.Frame();
    }

    /// <summary>Lets that much time pass, frame by frame.</summary>
    public static void Run(float seconds)
    {
        DateTime start = DateTime.Now;
        int frames = (int)Math.Round(seconds * Engine.Fps);
        for (int i = 1; i <= frames; i++)
        {
            Engine.Frame();
            TimeSpan due = start.AddSeconds((double)i / Engine.Fps) - DateTime.Now;
            if (realTime && due > TimeSpan.Zero) Thread.Sleep(due);
        }
    }

    /// <summary>The labels of the active objects, a line for each parent, the progress bar, the balls and the sounds.</summary>
    public static string ScreenText()
    {
        var screen = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
        foreach (Rect bar in GUI.drawn)
            screen.AppendLine("Loading [" + new string('#', (int)(20 * bar.width / Screen.width)).PadRight(20) + "]");
        var labels = Engine.All<MonoBehaviour>()
            .Select(m => (m, text: m is Text t ? t.text : m is EffectManager e ? e.text : ""))
            .Where(l => l.text != "")
            .GroupBy(l => l.m.transform.parent == null ? l.m.name : l.m.transform.parent.gameObject.name);
        foreach (var group in labels) screen.AppendLine(group.Key + ": " + string.Join("   ", group.Select(l => l.text)));
        foreach (Shoot ball in Engine.All<Shoot>()) screen.AppendLine("Ball at " + ball.transform.position + " (x, height, z; the posts stand on z = 0)");
        foreach (Projectile cpuBall in Engine.All<Projectile>()) screen.AppendLine("CPU ball at " + cpuBall.transform.position);
        foreach (AudioSource sound in Engine.All<AudioSource>().Where(a => a.isPlaying)) screen.AppendLine("Sound: " + sound.name);
        return screen.ToString();
    }
}
