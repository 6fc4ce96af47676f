/*
 * Tracks the player's lives from finished shots and shows them as up to five icons. Every miss
 * removes one life and its icon. Three goals in a row that are not AFL_ONE add one life, up to
 * five. When lives reach zero, GameManager.GameOver is called. Icons pop in with a DOTween punch
 * scale and drop out with a move tween before being hidden.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Lives : MonoBehaviour
{
    private int livesLeft;
    private int livesStreak;
    public GameObject live1;
    public GameObject live2;
    public GameObject live3;
    public GameObject live4;
    public GameObject live5;
    public Score scoreScript;

    private List<GameObject> livesGraphics;

    void OnEnable()
    {
        DOTween.Init(true, true, LogBehaviour.Default);
        GoalDetermine.EventFinishShoot += shootFinish;
        // Lives reset to three on each enable, and Start shows icons 0 to 2 to match.
        livesLeft = 3;
    }

    void OnDisable()
    {
        GoalDetermine.EventFinishShoot -= shootFinish;
    }
    void Awake()
    {
    }

    void Start()
    {
        livesGraphics = new List<GameObject>();
        livesGraphics.Add(live1);
        livesGraphics.Add(live2);
        livesGraphics.Add(live3);
        livesGraphics.Add(live4);
        livesGraphics.Add(live5);
        AddLife(0);
        AddLife(1);
        AddLife(2);
    }

    void shootFinish(bool isGoal, Area area)
    {
        if (isGoal)
        {
            // An AFL_ONE goal neither adds to the streak nor resets it.
            if (area != Area.AFL_ONE)
            {
                if (livesStreak < 3)
                {
                    livesStreak++;
                }
                // Example: with 3 lives, the third goal in a row gives 4 lives and shows the icon
                // at index 3, then the streak starts over.
                if (livesStreak == 3 && livesLeft < 5)
                {
                    livesLeft++;
                    AddLife(livesLeft - 1);
                    livesStreak = 0;
                }
            }
        }
        else
        {
            // The icon removed is the top one, at index livesLeft - 1, taken before the count
            // drops.
            RemoveLife(livesLeft - 1);
            livesStreak = 0;
            livesLeft--;
        }
        if (livesLeft <= 0)
        {
            GameManager.Instance.GameOver();
        }
    }

    void AddLife(int life)
    {
        GameObject lifeObj = livesGraphics[life];
        lifeObj.SetActive(true);

        lifeObj.GetComponent<RectTransform>().DOPunchScale(new Vector3(2f, 2f, 2f), 2f, 5, 1f);

    }

    void RemoveLife(int life)
    {
        GameObject lifeObj = livesGraphics[life];
        float y = lifeObj.transform.position.y;
        Tween tween = lifeObj.GetComponent<RectTransform>().DOMoveY(lifeObj.transform.position.y - 20f, 1f, false);
        StartCoroutine(TurnOffAfterTween(lifeObj.transform, tween, y));
    }

    /// <summary>
    /// Once the 20-unit drop has finished, the icon is hidden and put back at its old height, so
    /// AddLife can show it in place again.
    /// </summary>
    IEnumerator TurnOffAfterTween(Transform t, Tween tween, float originalYPosition)
    {
        yield return tween.WaitForCompletion();
        t.gameObject.SetActive(false);
        Vector3 newPos = t.position;
        newPos.y = originalYPosition;
        t.position = newPos;
    }
}
