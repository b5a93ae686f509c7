/*
 * Drives the selection and throwing of the held object. FixedUpdate first flies any active throw.
 * Otherwise it lets a single tap on a layer-8 object swap the held Rigidbody, and while the tilt
 * is at the throw view it tracks a swipe that starts on a layer-9 collider. An accepted upward
 * swipe sets move1, after which each step calls Throw_free for a parabola shaped by the swipe, or
 * Throw_hit when oneHundredPercent was bought through LockedThings. Reset puts the object back and
 * clears the throw flags, and an idle timer replays the hand hint.
 */
using System;
using UnityEngine;

[Serializable]
public class MainLogic : MonoBehaviour
{
    public GameObject handMoveAction;
    public AudioPlay audioPlayScript;
    public Transform targetTransform;
    public Rigidbody throwObject;
    public GameObject touch_effect;
    public Camera cameraPivot;
    private ResetPosition resetPositionScript;
    /// <summary>
    /// Swipe start and end in screen pixels, with their Time.time stamps, recorded by FixedUpdate
    /// and read by the throw methods.
    /// </summary>
    private Vector2 touchBegan = Vector2.zero;
    private Vector2 touchEnded = Vector2.zero;
    private float touchBeganTime;
    private float touchEndedtime;
    private float functionFactor;
    /// <summary>
    /// move0 is set when a swipe starts on the layer-9 collider, and move1 is set when it ends as
    /// an accepted upward swipe. Both together mean a throw is in flight.
    /// </summary>
    private bool move0;
    private bool move1;
    private float testspeed = 9;
    private Quaternion startRotation;
    private Vector3 startPosition;
    private float x;
    private float y;
    private float z;
    private GameObject touchTrail;
    private Ray ray;
    private RaycastHit hit;
    private float velocity_x;
    private float velocity_y;
    private float velocity_z;
    private float gravity_g = 13.89f;
    /// <summary>
    /// Seconds Throw_hit allows for the flight to reach the target.
    /// </summary>
    private float time_fall = 1.2f;
    private float time_past;
    private bool before_judgement = true;
    private bool result_adjusted = true;
    private GameObject rendererObjectInThrowObject;
    private bool oneHundredPercent;
    private float timeHandle;
    private float sizeChangingSpeed;

    public virtual void Awake()
    {
        resetPositionScript = (ResetPosition)throwObject.gameObject.GetComponent(typeof(ResetPosition));

        startPosition = throwObject.transform.position;
        startRotation = throwObject.rotation;

        // 1.44 is time_fall squared (1.2 × 1.2), so this g makes a fall of g·t²/2 from the start
        // height reach the target height in exactly time_fall seconds. For example, a drop of 3
        // units gives g = 6 / 1.44 ≈ 4.17.
        gravity_g = 2 * (startPosition.y - targetTransform.position.y) / 1.44f;

        throwObject.velocity = new Vector3(5, -5, 0);
        throwObject.velocity = new Vector3(15, -15, 0);
        // Only the first Renderer found under the object is the one ChangeSize scales later.
        rendererObjectInThrowObject = ((Renderer)throwObject.GetComponentInChildren(typeof(Renderer))).gameObject;

        // Reset zeroes the velocities set above and parks the object at startPosition.
        Reset();
    }

    public virtual void Start()
    {
        var handAction = (GameObject)Instantiate(handMoveAction, handMoveAction.transform.position,
            handMoveAction.transform.rotation);
        Destroy(handAction, 2);
    }

    public virtual void SetOneHundredPercent(bool i)
    {
        oneHundredPercent = i;
    }

    public virtual bool GetOneHundredPercent()
    {
        return oneHundredPercent;
    }

    public virtual Rigidbody GetThrowObject()
    {
        return throwObject;
    }

    public virtual void Reset()
    {
        sizeChangingSpeed = 0;
        // Clearing oneHundredPercent makes a bought guaranteed hit last for one throw.
        oneHundredPercent = false;
        before_judgement = true;
        time_past = 0;
        throwObject.isKinematic = false;
        throwObject.velocity = Vector3.zero;
        throwObject.angularVelocity = Vector3.zero;
        move0 = false;
        move1 = false;
        // startPosition is taken once in Awake, while startRotation is refreshed each time a new
        // object is selected.
        throwObject.position = startPosition;
        throwObject.rotation = startRotation;
        x = 0;
    }

    public virtual void Throw_hit()
    {
        if (throwObject.isKinematic)
        {
            return;
        }

        // Past time_fall the remaining time is zero or negative, so aiming stops before it would
        // divide by it.
        if ((time_fall - time_past) <= 0)
        {
            return;
        }

        var distanceToTarget = targetTransform.position - throwObject.transform.position;

        // Horizontal velocity is re-aimed each step so the remaining distance is covered in the
        // remaining time, while vertical velocity is free fall from rest (-g·t). For example, 6
        // units left in x with 0.4 s remaining gives 15 units/s.
        velocity_x = distanceToTarget.x / (time_fall - time_past);
        velocity_z = distanceToTarget.z / (time_fall - time_past);
        velocity_y = -gravity_g * time_past;

        throwObject.velocity = new Vector3(velocity_x, velocity_y, velocity_z);

        time_past += Time.deltaTime;

        var deltaRotation = Quaternion.Euler((new Vector3(0, 0, -90)) * Time.deltaTime * 8);
        throwObject.MoveRotation(throwObject.rotation * deltaRotation);
    }

    public virtual void Throw_free()
    {
        if (throwObject.transform.position.y <= -2)
        {
            return;
        }

        var total_touch_distance = touchEnded - touchBegan;

        x += testspeed * Time.deltaTime;
        // Sideways drift is proportional to the swipe's x/y slope, and y is positive for any
        // accepted swipe. For example, a swipe of 20 right and 100 up gives z = -0.1·x, which is
        // -0.3 at x = 3.
        z = -0.5f * (total_touch_distance.x / total_touch_distance.y) * x;


        // functionFactor is negative, so height falls with x². With -0.28, x = 3 gives y ≈ -2.52.
        y = functionFactor * (x * x);

        throwObject.MovePosition(startPosition + new Vector3(x, y, z));
        var deltaRotation = Quaternion.Euler((new Vector3(10, 10, -90)) * Time.deltaTime * 8);
        throwObject.MoveRotation(throwObject.rotation * deltaRotation);
    }

    public virtual void Throw_judgement()
    {
        before_judgement = false;
        var total_touch_distance = touchEnded - touchBegan;
        // Swipe angle from vertical in degrees, positive to the right.
        var angle_touch_direction = Mathf.Atan(total_touch_distance.x / total_touch_distance.y) *
                                    Mathf.Rad2Deg;

        var distanceToTarget = targetTransform.position - startPosition;
        var angle_target_direction = -Mathf.Atan(distanceToTarget.z / distanceToTarget.x) *
                                     Mathf.Rad2Deg;
        // Success means half the swipe angle lies within 5 degrees of the target's bearing from
        // the start point.
        var result = Mathf.Abs((angle_touch_direction / 2) - angle_target_direction) < 5;

        // Even a well-aimed throw succeeds only with an 80% chance.
        result_adjusted =
            result &&
            UnityEngine.Random.Range(0f, 1f) < 0.8f;
    }

    public virtual void ChangeSize(string objectName)
    {
        // Only these three renderer names grow. sizeChangingSpeed ramps up each step, so growth
        // starts slowly; for the swim ring it rises by 0.3 per step and reaches its cap of 4 after
        // 14 steps. Reset sets it back to 0.
        switch (objectName)
        {
            case "SwimRing":
            {
                var targetSwimRingScale = new Vector3(3.0f, 3.0f, 3.0f);
                sizeChangingSpeed = Mathf.MoveTowards(sizeChangingSpeed, 4, 0.3f);
                rendererObjectInThrowObject.transform.localScale = Vector3.MoveTowards(
                    rendererObjectInThrowObject.transform.localScale,
                    targetSwimRingScale, Time.deltaTime * sizeChangingSpeed);
                break;
            }
            case "Bucket":
            {
                sizeChangingSpeed = Mathf.MoveTowards(sizeChangingSpeed, 9, 0.8f);

                var targetBucketScale = new Vector3(6.3f, 6.3f, 6.3f);
                rendererObjectInThrowObject.transform.localScale = Vector3.MoveTowards(
                    rendererObjectInThrowObject.transform.localScale,
                    targetBucketScale, Time.deltaTime * sizeChangingSpeed);
                break;
            }
            case "ScoreMesh":
            {
                sizeChangingSpeed = Mathf.MoveTowards(sizeChangingSpeed, 3, 0.25f);
                var targetScoreBoardScale = new Vector3(0.9f, 0.8f, 0.8f);
                rendererObjectInThrowObject.transform.localScale = Vector3.MoveTowards(
                    rendererObjectInThrowObject.transform.localScale,
                    targetScoreBoardScale, Time.deltaTime * sizeChangingSpeed);
                break;
            }
        }
    }

    public virtual void FixedUpdate()
    {
        if (move0 && move1)
        {
            // Runs while before_judgement is true; Reset sets it and Throw_judgement clears it.
            if (before_judgement)
            {
                // 判断完成之前，确定不变的数值
                var touchSpeed = (touchEnded - touchBegan).magnitude / (touchEndedtime - touchBeganTime);
                // Speed is in pixels per second. A speed of 100 or less gives -0.28 (steepest arc),
                // and 1100 or more gives -0.10. Faster swipes fly flatter.
                functionFactor = Mathf.Clamp01((touchSpeed - 100) / 1000) * 0.18f - 0.28f;
            }

            if (oneHundredPercent)
            {
                Throw_hit();
            }
            else
            {
                Throw_free();
            }

            // Passes the renderer object's name, so ThrowScoreBoard grows through its tagged
            // ScoreMesh object.
            ChangeSize(rendererObjectInThrowObject.name);

            // While a throw is in flight, no selection or new swipe is read.
            return;
        }

        var x_axis = Input.acceleration.x;

        if (!LockedThings.showLockTexture && 1 == Input.touchCount)
        {
            var touch = Input.GetTouch(0);
            ray = cameraPivot.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0));

            // Mask 256 is 1 << 8, the layer LockedThings.Unlock moves bought objects to, tested
            // within 6 units.
            if (Physics.Raycast(ray, out hit, 6, 256) && touch.phase == TouchPhase.Began)
            {
                Debug.DrawLine(ray.origin, hit.point);

                // Sends the previous object back to its rack before resetPositionScript is replaced
                // by the new object's.
                resetPositionScript.MoveToStartPosition();
                throwObject = hit.rigidbody;
                resetPositionScript = (ResetPosition)throwObject.gameObject.GetComponent(typeof(ResetPosition));
                resetPositionScript.MoveToThrowPosition();
                rendererObjectInThrowObject = ((Renderer)throwObject.GetComponentInChildren(typeof(Renderer)))
                    .gameObject;
                // The score board's growing mesh is found by tag instead of by its first Renderer,
                // which matches ChangeSize's ScoreMesh case.
                if (throwObject.gameObject.name == "ThrowScoreBoard")
                {
                    rendererObjectInThrowObject = GameObject.FindGameObjectWithTag("ScoreMesh");
                }

                startRotation = throwObject.rotation;
            }
        }

        // Swipes are read only while the tilt is at or above startMoving (-0.3), the range in
        // which MoveCamera returns the camera to the throw view.
        if (x_axis < MoveCamera.startMoving)
        {
            return;
        }

        if (Input.touchCount == 0)
        {
            move0 = false;
        }
        else
        {
            var touchdata = Input.GetTouch(0);
            ray = cameraPivot.ScreenPointToRay(new Vector3(touchdata.position.x, touchdata.position.y, 0));
            // A swipe starts only for finger 0, on its first frame, when the ray hits layer 9
            // (mask 512) within 8 units.
            if ((touchdata.fingerId == 0) && touchdata.phase == TouchPhase.Began &&
                Physics.Raycast(ray, out hit, 8, 512))
            {
                move0 = true;
                touchBegan = touchdata.position;
                touchBeganTime = Time.time;
                // The trail sits 10 units in front of the camera and comes from Spawner's pool
                // when a cache matches the prefab.
                touchTrail = Spawner.Spawn(touch_effect,
                    cameraPivot.ScreenToWorldPoint(new Vector3(touchdata.position.x, touchdata.position.y, 10)),
                    Quaternion.identity);
            }
            else if (move0 && (touchdata.fingerId == 0) && touchdata.phase == TouchPhase.Moved)
            {
                touchTrail.transform.position =
                    cameraPivot.ScreenToWorldPoint(new Vector3(touchdata.position.x, touchdata.position.y, 10));
            }
            else if ((touchdata.fingerId == 0) && move0 &&
                     (touchdata.phase == TouchPhase.Ended || touchdata.phase == TouchPhase.Canceled))
            {
                touchEnded = touchdata.position;
                Spawner.Destroy(touchTrail);
                var total_touch_distance = touchEnded - touchBegan;
                var angle_touch_direction = Mathf.Atan(total_touch_distance.x / total_touch_distance.y) *
                                            Mathf.Rad2Deg;
                if ((touchEnded - touchBegan).sqrMagnitude > 4)
                {
                    // A swipe longer than 2 pixels is accepted only if it goes up the screen and
                    // is under 85 degrees from vertical. This keeps total_touch_distance.y
                    // positive for the divisions in Throw_free.
                    if (!((touchEnded - touchBegan).y <= 0) && !(Mathf.Abs(angle_touch_direction) >= 85))
                    {
                        touchEndedtime = Time.time;
                        move1 = true;
                        audioPlayScript.PlayCommonSound();
                    }
                }
            }
        }

        // On the frame a throw is accepted the timer drops to -20, which delays the next hint by
        // 30 seconds.
        if (move1)
        {
            timeHandle = -20;
        }
        else
        {
            timeHandle += Time.deltaTime;
        }

        // After 10 idle seconds the hint plays for 2.5 seconds and the timer drops by 30, so it
        // repeats every 30 idle seconds.
        if (10 < timeHandle)
        {
            timeHandle -= 30;
            Destroy((GameObject)Instantiate(handMoveAction, handMoveAction.transform.position,
                handMoveAction.transform.rotation), 2.5f);
        }
    }
}
