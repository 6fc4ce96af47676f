/*
 * Each time the object is enabled, flashes textString on the attached Text five times, 0.3 seconds
 * on and 0.3 seconds off, leaving the text empty after about 3 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreStreakFlash : MonoBehaviour
{
    private Text theText;
    public string textString;

    void Awake()
    {
        theText = GetComponent<Text>();
    }

    void OnEnable()
    {
        StartCoroutine("FlashText");
    }

    IEnumerator FlashText()
    {
        for (int i = 0; i < 5; i++)
        {
            theText.text = textString;
            yield return new WaitForSeconds(.3f);
            theText.text = string.Empty;
            yield return new WaitForSeconds(.3f);
        }


    }
}
