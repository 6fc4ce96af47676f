/*
 * Plays a text effect for the computer's points. Each VSMode.cpuScored call waits 3 seconds, shows
 * the inspector-set text through the TextFx EffectManager, plays its animation and clears the text
 * 1 second later. The points value passed in is ignored.
 */
using System.Collections;
using TextFx.LegacyContent;
using UnityEngine;

public class PlayTextFXCPU : MonoBehaviour
{
    private EffectManager efx;
    public string text;

    void Start()
    {
        efx = GetComponent<EffectManager>();
    }

    void OnEnable()
    {
        VSMode.cpuScored += shootFinish;
    }

    void OnDisable()
    {
        VSMode.cpuScored -= shootFinish;
    }

    void shootFinish(int score)
    {

        StartCoroutine("PlayAnim", text);
    }
    IEnumerator PlayAnim(string theText)
    {
        yield return new WaitForSeconds(3);
        efx.SetText(theText, true);
        efx.PlayAnimation(0f);
        yield return new WaitForSeconds(1);
        efx.SetText(string.Empty, true);
    }
}
