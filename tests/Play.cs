using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game keep static state, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start's scenes and commands as a player would, without waiting on the clock.</summary>
static class Play
{
    public static void Open(string mode, GameManager.GameType type = GameManager.GameType.afl)
    {
        Program.realTime = false;
        Scenes.gameType = type;
        Scenes.Register();
        XPSettings.currentGameMode = mode;
        Application.LoadLevel(XPSettings.sceneGame);
        Program.Run(0.2f);
    }

    public static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static GameObject Ball => GameObject.Find("Ball");

    /// <summary>Kicks so that the ball crosses the goal line at x a second later, allowing for the wind.</summary>
    public static void KickAt(float x)
    {
        Vector3 ball = Ball.transform.position;
        float dx = (x - ball.x - Physics.gravity.x / 2) * 10, dy = -ball.z * 10;
        Program.Do("kick " + dx.ToString(CultureInfo.InvariantCulture) + " " + dy.ToString(CultureInfo.InvariantCulture));
        Program.Run(1.5f);
    }
}
