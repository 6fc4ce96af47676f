/*
 * Acts as a timeout for each shot. Every Shoot.EventShoot starts a five-second wait, and any
 * finished shot stops it. If no result arrives in time, the shot is reported through
 * GoalDetermine.EventFinishShoot as a miss with Area.None, so listeners such as Lives and Score
 * count it as missed.
 */
using System.Collections;
using UnityEngine;


public class ResetAFL : MonoBehaviour
{
    void Start()
    {
        GoalDetermine.EventFinishShoot += OnShootFinished;
        Shoot.EventShoot += eventShoot;
    }

    void OnDestroy()
    {
        GoalDetermine.EventFinishShoot -= OnShootFinished;
        Shoot.EventShoot -= eventShoot;
    }

    void eventShoot()
    {
        StartCoroutine("GoalCheckWait");
    }

    void OnShootFinished(bool isGoal, Area area)
    {
        StopCoroutine("GoalCheckWait");
    }


    IEnumerator GoalCheckWait()
    {
        print("routine");
        yield return new WaitForSeconds(5);
        print("miss");
        GoalDetermine.EventFinishShoot(false, Area.None);
    }
}
