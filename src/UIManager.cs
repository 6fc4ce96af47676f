/*
 * Switches the HUD, pause, help and game-over panels for GameManager, which reaches it through the
 * static Instance set in Awake. Game over runs as a coroutine: the score shows first, and a second
 * later the cash reward is worked out, shown and added to ConfigurationDirector.Player.Money.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{

    public static UIManager Instance;

    public GameObject hudPanel;
    public GameObject pausePanel;
    public GameObject gameOverPanel;
    public GameObject gameStartPanel;
    public GameObject gameOverButtons;
    public GameObject helpTipsPanel;
    public GameObject boardButton;

    public Text infoLabel;
    public Text scoreLabelGameOver;
    public Text cashLabelGameOver;

    void Awake()
    {
        Instance = this;
    }

    public void ShowPause()
    {
        pausePanel.SetActive(true);
    }


    public void ShowHud()
    {
        hudPanel.SetActive(true);
        pausePanel.SetActive(false);
    }

    public void ShowInfo(string text)
    {
        infoLabel.text = text;
        StartCoroutine("HideInfo");
    }

    IEnumerator HideInfo()
    {
        yield return new WaitForSeconds(3);
        infoLabel.text = string.Empty;
    }

    public void HideHud()
    {
        hudPanel.SetActive(false);
    }

    public void ShowGameOver(float score)
    {
        StartCoroutine("iShowGameOver", score);
    }

    public void DoHelp(bool on)
    {
        if (on)
        {
            helpTipsPanel.SetActive(true);
        }
        else
        {
            helpTipsPanel.SetActive(false);
        }
    }

    IEnumerator iShowGameOver(float score)
    {
        HideHud();
        gameOverPanel.SetActive(true);

        scoreLabelGameOver.text = "Score : " + score.ToString("n0");

        // These waits use DateTime.Now rather than WaitForSeconds, so they run on real time
        // whatever Time.timeScale is.
        DateTime timeToShowNextElement = DateTime.Now.AddSeconds(1);
        while (DateTime.Now < timeToShowNextElement) yield return null;

        // Money is the score times 10, doubled for a vs win, plus collectedMoney. A score of 12
        // that beats the computer, with 40 collected, gives 120 × 2 + 40 = 280.
        int money = Convert.ToInt32(score * 10);
        if (GameManager.Instance.gameMode == GameManager.GameMode.vs)
        {
            if (ScoreCPU.score < score)
            {
                money = money * 2;
                infoLabel.text = "You won! Cash Bonus!";
            }
            else if (ScoreCPU.score == score)
            {
                infoLabel.text = "A tie!";
            }
            else
            {
                infoLabel.text = "You lost";
            }
        }

        money += GameManager.Instance.collectedMoney;

        cashLabelGameOver.text = "Money : $" + money.ToString("n0");

        ConfigurationDirector.Player.Money += money;

        timeToShowNextElement = DateTime.Now.AddSeconds(2);
        while (DateTime.Now < timeToShowNextElement) yield return null;
    }
}
