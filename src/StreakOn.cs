/*
 * Switches the streak effects from Score.EventScoreStreak. True shows the fire and streak-text
 * objects and plays the AudioSource on this object; false hides them and stops the sound.
 */
using UnityEngine;

public class StreakOn : MonoBehaviour
{

    public GameObject fire;
    public GameObject streakText;

    void OnEnable()
    {
        Score.EventScoreStreak += DoScoreStreak;
    }

    void OnDisable()
    {
        Score.EventScoreStreak -= DoScoreStreak;
    }


    void DoScoreStreak(bool streakOn)
    {
        AudioSource aud = this.GetComponent<AudioSource>();

        if (streakOn)
        {
            fire.SetActive(true);
            streakText.SetActive(true);
            aud.Play();
        }
        else
        {
            fire.SetActive(false);
            streakText.SetActive(false);
            aud.Stop();
        }
    }

}
