/*
 * Adds the points from each VSMode.cpuScored call to the static score at once, so UIManager
 * compares against the new total straight away, while the on-screen text updates two seconds
 * later. The total restarts at zero on each enable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreCPU : MonoBehaviour
{
    public static int score;
    private Text scoreText;

    void Awake()
    {
        scoreText = GetComponent<Text>();
    }

    void OnEnable()
    {
        VSMode.cpuScored += shootFinish;
        score = 0;
    }

    void OnDisable()
    {
        VSMode.cpuScored -= shootFinish;
    }


    void shootFinish(int points)
    {
        score += points;
        StartCoroutine(AddCPUScore());
    }

    IEnumerator AddCPUScore()
    {
        yield return new WaitForSeconds(2f);
        scoreText.text = "Score : " + score;
    }

}
