/*
 * Handles a thrown cake. A collision freezes and hides it. A target hit raises the shared streak
 * and restores the cake after 3.5 seconds. A miss clears the streak, plays a two-second landing
 * effect and resets the main logic after one second.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class ThrowCake : MonoBehaviour
{
    public AudioPlay audioPlayScript;
    public GameObject land_effect;
    public GameObject throwObject;
    public MainLogic mainLogicScript;
    public TargetMovement targetMovementScript;
    public virtual void Start() {
    }
    public virtual void Reset() {
        this.throwObject.renderer.enabled = true;
        // Clearing isKinematic lets physics move the cake again for the next throw.
        this.rigidbody.isKinematic = false;
    }
    public virtual IEnumerator OnCollisionEnter(Collision collisionInfo) {
        this.rigidbody.isKinematic = true;
        this.throwObject.renderer.enabled = false;
        if (collisionInfo.gameObject.name == "Target") {
            this.audioPlayScript.PlaySoundInRandom();
            TargetMovement.continuousHit++;
            this.targetMovementScript.Reaction(TargetMovement.continuousHit);
            // Waits 3.5 s, then resets the cake without resetting the main logic.
            yield return new WaitForSeconds(3.5f);
            this.Reset();
        }
        else {
            this.audioPlayScript.PlayCommonSound();
            this.StartCoroutine_Auto(this.ShowEffect());
            TargetMovement.continuousHit = 0;
            yield return new WaitForSeconds(1);
            this.mainLogicScript.Reset();
            this.Reset();
        }
    }
    public virtual IEnumerator ShowEffect() {
        // Spawned at once at the landing point with no rotation.
        var go = Spawner.Spawn(this.land_effect, this.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2);
        Spawner.Destroy(go);
    }
}
