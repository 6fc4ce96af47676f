/*
 * Spins the ball's Rigidbody on every Shoot.EventShoot. It raises the angular velocity cap to 100
 * and adds torque about the ball's local x axis.
 */
using System;
using UnityEngine;

public class SpinRugbyBall : MonoBehaviour
{

    public Rigidbody _ball;

    void OnEnable()
    {
        Shoot.EventShoot += OnShoot;
    }

    void OnDisable()
    {
        Shoot.EventShoot -= OnShoot;
    }

    void Awake()
    {
        _ball = GetComponent<Rigidbody>();
    }

    void OnShoot()
    {
        _ball.maxAngularVelocity = 100;
        _ball.AddRelativeTorque(Vector3.left * 100);
        // Range(0, 6) returns 0 to 5, so only 5 passes, giving a one-in-six chance of extra torque
        // about the local z axis.
        if (UnityEngine.Random.Range(0, 6) > 4)
        {
            _ball.AddRelativeTorque(Vector3.back * 70);
        }
    }
}
