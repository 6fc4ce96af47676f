/*
 * On each scoring shot, shows the inspector-set text through the TextFx EffectManager on the same
 * object, plays its animation and clears the text two seconds later. Misses show nothing.
 */
using System.Collections;
using TextFx.LegacyContent;
using UnityEngine;

public class PlayTextFX : MonoBehaviour
{
    private EffectManager efx;
    public string text;

    void Start()
    {
        efx = GetComponent<EffectManager>();
    }

    void OnEnable()
    {
        GoalDetermine.EventFinishShoot += shootFinish;
    }

    void OnDisable()
    {
        GoalDetermine.EventFinishShoot -= shootFinish;
    }


    void shootFinish(bool isGoal, Area area)
    {
        if (isGoal)
        {
            StartCoroutine("PlayAnim", text);
        }
    }
    IEnumerator PlayAnim(string theText)
    {
        efx.SetText(theText, true);
        efx.PlayAnimation(0f);
        yield return new WaitForSeconds(2);
        efx.SetText(string.Empty, true);

    }
}
