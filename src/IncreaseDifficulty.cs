/*
 * After each finished shot, widens the distance ranges on the Shoot component and sets a random
 * sideways wind once the score passes 4, and again once it passes 10. Wind is applied by replacing
 * the x part of Physics.gravity. It is shown as text and marked by a blinking arrow for its
 * direction. Start finds the label and arrows by name and begins with no wind.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IncreaseDifficulty : MonoBehaviour
{

    public Text windLabel;
    public GameObject windLeftImage;
    public GameObject windRightImage;
    public Shoot shoot;

    void OnEnable()
    {
        GoalDetermine.EventFinishShoot += shootFinish;
    }

    void OnDisable()
    {
        GoalDetermine.EventFinishShoot -= shootFinish;
    }

    void Start()
    {
        windLabel = GameObject.Find("Wind").GetComponent<Text>();
        windLeftImage = GameObject.Find("WindLeft");
        windRightImage = GameObject.Find("WindRight");
        windLeftImage.SetActive(false);
        windRightImage.SetActive(false);
        SetWind(0, 0);
    }

    void shootFinish(bool isGoal, Area area)
    {
        DoIncreaseDifficulty();
    }

    /// <summary>
    /// Runs after every shot and checks the highest band first: a score of 7 gets the middle band,
    /// and 11 or more gets the outer one. At 4 or below nothing changes, so the Shoot values and
    /// the wind stay as they were.
    /// </summary>
    void DoIncreaseDifficulty()
    {

        if (Score.score > 10)
        {
            shoot._distanceMinX = -50;
            shoot._distanceMaxX = 50;
            shoot._distanceMinZ = 30;
            shoot._distanceMaxZ = 40;
            SetWind(2, 5);
        }
        else if (Score.score > 4)
        {
            shoot._distanceMinX = -35;
            shoot._distanceMaxX = 35;
            shoot._distanceMinZ = 25;
            shoot._distanceMaxZ = 50;
            SetWind(2, 4);
        }
    }


    /// <summary>
    /// Picks a speed between minX and maxX and flips its sign half the time, so (2, 5) gives a wind
    /// from -5 to -2 or from 2 to 5. Only the x part of gravity changes; y and z are kept. Any
    /// running blink is stopped before a new one starts.
    /// </summary>
    void SetWind(float minX, float maxX)
    {

        bool neg = false;

        if (UnityEngine.Random.value > .5f)
        {
            neg = true;
        }

        float x = UnityEngine.Random.Range(minX, maxX);

        if (neg)
        {
            x = x * -1;
        }
        windLabel.text = "Wind : " + x.ToString("F2") + "m/s";
        Physics.gravity = new Vector3(x, Physics.gravity.y, Physics.gravity.z);
        StopCoroutine("BlinkImage");

        // Positive wind lights the right arrow and negative wind the left. Exactly 0, as set by
        // Start, hides both.
        if (x > 0)
        {
            windLeftImage.SetActive(false);
            windRightImage.SetActive(true);
            StartCoroutine("BlinkImage", windRightImage);
        }
        else if (x < 0)
        {
            StartCoroutine("BlinkImage", windLeftImage);
            windLeftImage.SetActive(true);
            windRightImage.SetActive(false);
        }
        else
        {
            windLeftImage.SetActive(false);
            windRightImage.SetActive(false);
        }

    }


    /// <summary>
    /// Ten off-and-on cycles of 0.2 seconds each, about 4 seconds in all, ending with the image
    /// shown.
    /// </summary>
    IEnumerator BlinkImage(GameObject img)
    {
        for (int i = 0; i < 10; i++)
        {
            img.SetActive(false);
            yield return new WaitForSeconds(.2f);
            img.SetActive(true);
            yield return new WaitForSeconds(.2f);
        }
    }
}
