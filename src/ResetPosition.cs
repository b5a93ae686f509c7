/*
 * Stores an object's rack pose and a shared throw pose so MainLogic can swap which object is held.
 * MainLogic calls MoveToStartPosition on the old object and MoveToThrowPosition on the new one.
 */
using System;
using UnityEngine;

[Serializable]
public class ResetPosition : MonoBehaviour
{
    private Vector3 startPosition;
    private Quaternion startRotation;
    private Vector3 throwPosition;
    private Quaternion throwRotation;


    public virtual void Awake()
    {
        throwPosition = new Vector3(-40, 10.10621f, 0);
        throwRotation = transform.rotation;
        startPosition = transform.position;
        startRotation = transform.rotation;
        // ThrowCake starts in the throw position. The score board is held with the tagged frame's
        // rotation instead of its own.
        if (gameObject.name == "ThrowCake")
        {
            MoveToThrowPosition();
        }
        else if (gameObject.name == "ThrowScoreBoard")
        {
            var scoreBoardFrame = GameObject.FindGameObjectWithTag("ScoreBoardTransform");
            throwRotation = scoreBoardFrame.transform.rotation;
        }
    }

    public virtual void MoveToThrowPosition()
    {
        transform.position = throwPosition;
        transform.rotation = throwRotation;
    }

    public virtual void MoveToStartPosition()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;
    }
}
