/*
 * Handles a thrown bucket. Any collision freezes it and hides the thrown mesh. A target hit raises
 * the shared streak and shows a separate bucket renderer for two seconds. A miss clears the
 * streak, spawns a landing effect and resets the main logic after one second.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class ThrowBucket : MonoBehaviour
{
    public AudioPlay audioPlayScript;
    public GameObject land_effect;
    public GameObject throwObject;
    public MainLogic mainLogicScript;
    public TargetMovement targetMovementScript;
    public Renderer bucketRenderer;
    private Vector3 originalScale;
    public virtual void Start() {
        // Captured once so Reset can undo any scale change made to the thrown mesh.
        this.originalScale = this.throwObject.transform.localScale;
    }
    public virtual void Reset() {
        // Hides the bucket renderer that a target hit turned on.
        this.bucketRenderer.enabled = false;
        this.rigidbody.isKinematic = false;
        this.throwObject.renderer.enabled = true;
        this.throwObject.transform.localScale = this.originalScale;
    }
    public virtual IEnumerator OnCollisionEnter(Collision collisionInfo) {
        this.rigidbody.isKinematic = true;
        this.throwObject.renderer.enabled = false;
        if (collisionInfo.gameObject.name == "Target") {
            this.audioPlayScript.PlaySoundInRandom();
            TargetMovement.continuousHit++;
            this.targetMovementScript.Reaction(TargetMovement.continuousHit);
            this.bucketRenderer.enabled = true;
            yield return new WaitForSeconds(2);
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
        // The effect is lifted 0.38 above the bucket, uses the prefab's own rotation, and is
        // removed after two seconds.
        var adjustedPosition = this.transform.position + new Vector3(0, 0.38f, 0);
        var go = Spawner.Spawn(this.land_effect, adjustedPosition, this.land_effect.transform.rotation);
        yield return new WaitForSeconds(2);
        Spawner.Destroy(go);
    }
}
