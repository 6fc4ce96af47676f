/*
 * Holds game-wide settings as static fields and scene names as constants, which GameManager and
 * other code read without an instance. The starting value of currentGameMode matches none of the
 * names SetGameType checks, so the inspector's mode is kept until one of those names is assigned.
 * GameManager.QuitMenu sets CurrentLevelToLoad before it loads sceneLoader.
 */
using System.Xml.Serialization;
using UnityEngine;
using DG.Tweening;

public class XPSettings : MonoBehaviour
{
    public static int PlayerBoostSpeed = 10000;
    public static int BrakingTorqueMutiplier = 1;
    public static string currentGameMode = "LFUEGO 9000";
    public static float engineTorque = 2200;
    public static float topSpeed = 201f;
    public static float accelBoost = 500;
    public static float NitroTime = 5f;
    public static float PlayerNitroReduction = 1.5f;
    public static float PlayerNitroGrowth = 2f;
    public static int AISkillLevel = 3;
    public static int CurrentCash = 10000;
    public static int FirstPrize = 10000;
    public static int SecondPrize = 10000;
    public static int ThirdPrize = 10000;
    public static bool showFPS = false;
    public static bool useGoalKeeper = false;
    /// <summary>
    /// Either this flag or the PlayerPrefs key "Unlock" set to 1 raises each coin in
    /// GameManager.CollectCoinsAndAddCash from 10 to 30.
    /// </summary>
    public static bool isBoughtVersion = false;

    public static string CurrentLevelToLoad = XPSettings.sceneMenuMain;
    public static string LastLevelLoaded = XPSettings.sceneMenuMain;

    public const string sceneMenuMain = "MenuChooseBike";
    public const string sceneAd = "Ads";
    public const string sceneStore = "Store";
    public const string sceneGame = "Rugby";
    public const string sceneLoader = "Loader";
    public const string unityAdsBoughtID_IOS = "YOUR_UNITY_ADS_GAME_ID";
    public const string unityAdsBoughtFree_IOS = "YOUR_UNITY_ADS_GAME_ID";
    public static float goalLineHeight = 3.5f;
}
