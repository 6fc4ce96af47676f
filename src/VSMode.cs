/*
 * Decides the computer's shots in vs mode. GetAIPosition picks a random target object and, on a
 * hit, announces 2 points through the static cpuScored delegate. GetGravity returns a random value
 * between gravityMin and gravityMax. ScoreCPU and PlayTextFXCPU listen on cpuScored.
 */
using System;
using UnityEngine;

public class VSMode : MonoBehaviour
{

    public GameObject[] aiHit;
    public GameObject[] aiMissLeft;
    public GameObject[] aiMissRight;
    public GameObject aiPos;

    public static CPUScored cpuScored;
    public float gravityMin = 100f;
    public float gravityMax = 200f;

    void Start()
    {
    }


    public GameObject GetAIPosition()
    {
        // Range(0, 10) returns 0 to 9, so 0 to 6 is a hit, 7 times in 10. On a miss, the side
        // depends on the parent's x: left of -1.5 picks a left miss, anything else a right one. On
        // a hit, the points are announced before the target is returned.
        int rnd = UnityEngine.Random.Range(0, 10);
        if (rnd < 7)
        {
            cpuScored(2);
            return aiHit[UnityEngine.Random.Range(0, aiHit.Length)];
        }
        else if (this.transform.parent.position.x < -1.5f)
        {
            return aiMissLeft[UnityEngine.Random.Range(0, aiMissLeft.Length)];
        }
        else
        {
            return aiMissRight[UnityEngine.Random.Range(0, aiMissRight.Length)];
        }
    }

    public float GetGravity()
    {
        return UnityEngine.Random.Range(gravityMin, gravityMax);
    }
}
