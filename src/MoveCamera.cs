/*
 * Slides the camera along x according to the device's tilt, and can shake it briefly. FixedUpdate
 * runs CameraShaking first when startshake is set, and shaking turns off tilt tracking until it
 * ends. MainLogic and LockedThings share the static startMoving and stopMoving thresholds and gate
 * throws and the lock popup on the same tilt ranges.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveCamera : MonoBehaviour
{
    private Rigidbody temp;
    private int shake = 1;
    private float decay = 1;
    private Vector3 startposition;
    private int frequency;
    public static float startMoving = -0.3f;
    public static float stopMoving = -0.5f;
    public bool startshake;
    private float lastAcceleration;
    public bool gravityDetecting = true;
    public float endPositionX = -42.69f;

    public virtual void Start()
    {
        startposition = transform.position;
    }

    public virtual void FixedUpdate()
    {
        if (startshake)
        {
            CameraShaking();
        }

        if (!gravityDetecting)
        {
            return;
        }


        var x = Input.acceleration.x;

        // A tilt at or above -0.3 moves the camera back toward the throw view at x = -40.85, at 30
        // units/s.
        if (!(x < startMoving))
        {
            var toPosition =
                Mathf.MoveTowards(transform.position.x, -40.85f, Time.deltaTime * 30);
            var position = transform.position;
            position.x = toPosition;
            transform.position = position;
            return;
        }

        if (!(x < stopMoving))
        {
            // Between -0.5 and -0.3 the target is interpolated linearly and approached at 1
            // unit/s. With the default endPositionX of -42.69, a tilt of -0.4 targets -41.77.
            var toPosition =
                Mathf.MoveTowards(transform.position.x, accelerationtoposition(x, stopMoving, startMoving, endPositionX, -40.85f),
                    Time.deltaTime);
            var position = transform.position;
            position.x = toPosition;
            transform.position = position;
            return;
        }
        var moveToPosition =
            Mathf.MoveTowards(transform.position.x,endPositionX, Time.deltaTime * 30);
        var endPosition = transform.position;
        endPosition.x = moveToPosition;
        transform.position = endPosition;
    }

    /// <summary>
    /// Maps y linearly from the range x1..x2 onto x3..x4, so y = x1 returns x3 and y = x2 returns
    /// x4.
    /// </summary>
    public virtual float accelerationtoposition(float y, float x1, float x2, float x3, float x4)
    {
        return x3 - ((x1 - y) * (x3 - x4) /
                     (x1 - x2));
    }

    public virtual void CameraShaking()
    {
        gravityDetecting = false;
        startshake = true;
        decay -= Time.deltaTime;
        frequency += 1;
        // Every third step the offset flips sign and shrinks with decay, swinging up to ±0.3 along
        // z around startposition.
        if (frequency % 3 == 0)
        {
            shake = shake * -1;
            transform.position = startposition + shake * new Vector3(0, 0, 0.3f) * decay;
        }

        // decay falls by the frame time from 1, so the shake lasts about a second. The camera then
        // returns to startposition and tilt tracking resumes.
        if (decay < 0)
        {
            gravityDetecting = true;
            decay = 1;
            startshake = false;
            transform.position = startposition;
            frequency = 0;
        }
    }
}
