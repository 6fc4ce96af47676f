/*
 * Keeps the player's points in the static score, which GameManager and others read, and updates
 * the attached Text after each goal. A goal in AFL_SIX scores 6, in AFL_ONE 1, and in any other
 * area 2. Streak changes go out through the static EventScoreStreak delegate: true when the third
 * goal in a row lands, false on every miss.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public static int score;
    public int scoreStreak;
    public GameObject streakScript;
    private Text scoreText;
    public static ScoreStreak EventScoreStreak;

    void Awake()
    {
        scoreText = GetComponent<Text>();
        scoreStreak = 0;
    }

    void OnEnable()
    {
        GoalDetermine.EventFinishShoot += shootFinish;
        // score is static, so it is reset on every enable rather than by a field initialiser.
        score = 0;
    }

    void OnDisable()
    {
        GoalDetermine.EventFinishShoot -= shootFinish;
    }


    void shootFinish(bool isGoal, Area area)
    {
        if (isGoal)
        {
            if (area == Area.AFL_SIX)
            {
                score += 6;
                scoreStreak++;
            }
            else if (area == Area.AFL_ONE)
            {
                score += 1;
                // A one-point goal breaks the streak without sending the false event, so
                // StreakOn's effects stay on.
                scoreStreak=0;
                
            }
            else
            {
                score += 2;
                scoreStreak++;
            }

            // The equality test makes the event fire once per streak: a fourth straight goal makes
            // the count 4 and sends nothing.
            if (scoreStreak == 3)
            {
                if (EventScoreStreak != null)
                {
                    EventScoreStreak(true);
                   
                }
            }
            scoreText.text = "Score : " + score;
        }
        else
        {
            scoreStreak = 0;
            if (EventScoreStreak != null)
            {
                EventScoreStreak(false);
            }
        }
    }
}
