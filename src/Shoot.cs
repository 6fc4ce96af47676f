using System;
using UnityEngine;

/// <summary>
/// Kicks the ball on a swipe and sets it back on a new spot after every finished shot. The spot is
/// drawn from the _distance ranges, X across the field and Z back from the goal line at z = 0.
/// </summary>
public class Shoot : MonoBehaviour
{
    public static Action EventShoot;

    public float _distanceMinX = -20;
    public float _distanceMaxX = 20;
    public float _distanceMinZ = 20;
    public float _distanceMaxZ = 30;

    /// <summary>
    /// Metres per second for each pixel of swipe: x goes sideways, y goes toward the posts and
    /// half as much up.
    /// </summary>
    public float power = 0.1f;

    private Rigidbody _ball;
    private Vector3 swipeStart;
    private bool swiping;
    private bool inFlight;

    void Awake()
    {
        _ball = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        GoalDetermine.EventFinishShoot += shootFinish;
    }

    void OnDisable()
    {
        GoalDetermine.EventFinishShoot -= shootFinish;
    }

    void Update()
    {
        if (!GameManager.hasGameStarted || GameManager.isPaused || inFlight)
        {
            swiping = false;
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            swipeStart = Input.mousePosition;
            swiping = true;
        }
        else if (swiping && Input.GetMouseButtonUp(0))
        {
            swiping = false;
            Vector3 swipe = Input.mousePosition - swipeStart;
            // Only an upward swipe kicks the ball toward the posts.
            if (swipe.y <= 0)
            {
                return;
            }
            inFlight = true;
            _ball.isKinematic = false;
            _ball.velocity = new Vector3(swipe.x, swipe.y / 2, swipe.y) * power;
            if (EventShoot != null)
            {
                EventShoot();
            }
        }
    }

    void shootFinish(bool isGoal, Area area)
    {
        inFlight = false;
        _ball.isKinematic = true;
        _ball.velocity = Vector3.zero;
        _ball.angularVelocity = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.position = new Vector3(UnityEngine.Random.Range(_distanceMinX, _distanceMaxX), 0, -UnityEngine.Random.Range(_distanceMinZ, _distanceMaxZ));
    }
}
