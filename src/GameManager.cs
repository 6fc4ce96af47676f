/*
 * Coordinates one round of play. Awake clears the static start, end and pause flags and publishes
 * the static Instance. Start slows time almost to a stop and picks the mode from XPSettings.
 * StartGame, or the first UnPauseGame, restores full speed, shows the HUD and starts the countdown
 * or the mode's extra objects. GameOver reads the static Score.score, saves a new best in
 * PlayerPrefs and passes the score to UIManager, which adds collectedMoney from coins to the
 * payout.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameType
    {
        rugby,
        afl
    }

    public enum GameMode
    {
        timeAttack,
        vs,
        suddenDeath
    }



    /// <summary>
    /// PlayerPrefs key under which GetBestScore reads the best score and GameOver writes it.
    /// </summary>
    public static string prefHighScoreName = "score";
    public static int maxNumberOfExplosionsOnScreenAtOnce = 10;

    public XPRandomAd ads;
    public static GameManager Instance;
    public GameObject Player;
    /// <summary>
    /// Set only after the 0.1 second wait in iStartGame, and cleared again by GameOver and Awake.
    /// </summary>
    public static bool hasGameStarted;
    public static bool hasGameEnded;
    public bool quickStart = false;
    public bool noSound = false;
    /// <summary>
    /// When true, iStartGame starts no countdown in any mode.
    /// </summary>
    public static bool unlimitedTime = false;
    public static bool isPaused;
    public static int timesVidCalled = 0;
    public GameType gameType;
    public GameMode gameMode;
    /// <summary>
    /// Added to the game-over payout by UIManager; each CollectCoinsAndAddCash call adds 30 or 10.
    /// </summary>
    public int collectedMoney;
    private bool helpOn;
    public GameObject vsMode;
    public GameObject suddenDeath;



    public delegate void BellRang();
    public static event BellRang OnBellRang;

    /// <summary>
    /// Static fields survive scene reloads, so the start, end and pause flags are reset on every
    /// load.
    /// </summary>
    void Awake()
    {
        hasGameStarted = false;
        hasGameEnded = false;
        isPaused = false;
        Instance = this;
    }

    public void ReloadGame()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }

    void Start()
    {
        if (noSound)
        {
            AudioListener.volume = 0;
        }
        Time.timeScale = 0f;
        Application.targetFrameRate = 30;
        // Until the round starts, time runs at a tiny scale rather than 0. StartGame and
        // UnPauseGame set it back to 1.
        Time.timeScale = .000001f;


        SetGameType();

        // With quickStart set, the round begins at once; otherwise it waits for a StartGame or
        // UnPauseGame call.
        if (quickStart == true)
        {
            StartGame();
        }
    }

    /// <summary>
    /// The mode is picked by matching XPSettings.currentGameMode against "Time Attack", "Sudden Death"
    /// or "VS". Any other value keeps the mode set in the inspector.
    /// </summary>
    public void SetGameType()
    {
        if (XPSettings.currentGameMode == "Time Attack")
        {
            gameMode = GameMode.timeAttack;
        }
        else if (XPSettings.currentGameMode == "Sudden Death")
        {
            gameMode = GameMode.suddenDeath;
        }
        else if (XPSettings.currentGameMode == "VS")
        {
            gameMode = GameMode.vs;
        }
    }

    public void LoadStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorralio.goatpro");
    }

    public void StartGame()
    {
        StartCoroutine(iStartGame());
    }

    /// <summary>
    /// Time runs at full speed and the HUD shows at once, but hasGameStarted turns true only 0.1
    /// seconds later. Sudden death and unlimited time skip the countdown, and vs and sudden death
    /// each switch on their own object.
    /// </summary>
    IEnumerator iStartGame()
    {
        Time.timeScale = 1f;
        UIManager.Instance.ShowHud();
        yield return new WaitForSeconds(.1f);
        hasGameStarted = true;

        if (!unlimitedTime)
        {
            if (gameMode != GameMode.suddenDeath)
            {
                CountDown.Instance.StartCount();
            }
        }

        if (gameMode == GameMode.vs)
        {
            vsMode.SetActive(true);
        }

        if (gameMode == GameMode.suddenDeath)
        {
            suddenDeath.SetActive(true);
        }

        Debug.Log(gameMode);
    }

    public void PauseGame()
    {
        isPaused = true;
        Debug.Log("Game Paused");
        // Pausing uses the same near-zero timescale as Start, so anything waiting on scaled time
        // also nearly stops.
        Time.timeScale = .000001f;
        UIManager.Instance.ShowPause();
    }
    public void UnPauseGame()
    {
        // Before the round has begun, this call also acts as the start: StartGame runs, and the
        // timescale and HUD are then set here as well.
        if (!hasGameStarted)
        {
            StartGame();
        }
        isPaused = false;
        Time.timeScale = 1;
        UIManager.Instance.ShowHud();
    }

    /// <summary>
    /// The final score comes from the static Score.score. Clearing hasGameStarted lets a later
    /// UnPauseGame start a new round. A score above the best is saved as the new best.
    /// </summary>
    public void GameOver()
    {
        float finalScore = Score.score;
        // The comparison uses the stored best, or 0 when none is saved, so any positive first
        // score is saved.
        if (Score.score > GetBestScore())
        {
            PlayerPrefs.SetInt(prefHighScoreName, Score.score);
        }
        UIManager.Instance.ShowGameOver(finalScore);
        hasGameStarted = false;

        ads.CheckVidTime();
    }

    public void ToggleHelp()
    {
        // helpOn mirrors whether the help panel is shown, so each call flips the panel.
        if (helpOn == true)
        {
            UIManager.Instance.DoHelp(false);
            helpOn = false;
        }
        else
        {
            UIManager.Instance.DoHelp(true);
            helpOn = true;
        }
    }

    public void CollectCoinsAndAddCash()
    {
        // Each coin is worth 30 in a bought copy or when the PlayerPrefs key "Unlock" holds 1, and
        // 10 otherwise.
        if (XPSettings.isBoughtVersion || PlayerPrefs.GetInt("Unlock") == 1)
        {
            collectedMoney += 30;
        }
        else
        {
            collectedMoney += 10;
        }
    }

    public void QuitMac()
    {
        Application.Quit();
    }


    public void QuitMenu()
    {
        // Time is set back to 1 before leaving, and the menu scene is stored in
        // XPSettings.CurrentLevelToLoad before the loader scene opens.
        Time.timeScale = 1;
        XPSettings.CurrentLevelToLoad = XPSettings.sceneMenuMain;
        Application.LoadLevel(XPSettings.sceneLoader);
    }

    public int GetBestScore()
    {
        // Returns 0 when no best score has been saved.
        if (PlayerPrefs.HasKey(prefHighScoreName))
        {
            return PlayerPrefs.GetInt(prefHighScoreName);
        }
        return 0;
    }

}
