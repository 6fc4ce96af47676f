using UnityEngine;

/// <summary>
/// Raised once for every finished shot: a goal with the area it went through, or a miss.
/// </summary>
public delegate void GoalEvent(bool isGoal, Area area);

/// <summary>
/// Sits on a trigger box in the goal and reports the kicked ball entering it as a goal in its area.
/// </summary>
public class GoalDetermine : MonoBehaviour
{
    public static GoalEvent EventFinishShoot;
    public Area area;

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Shoot>() != null && EventFinishShoot != null)
        {
            EventFinishShoot(true, area);
        }
    }
}
