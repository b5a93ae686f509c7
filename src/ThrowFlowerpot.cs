/*
 * Handles a thrown flowerpot. A target hit raises the shared streak and shows a separate flower
 * renderer for three seconds. A miss clears the streak, spawns a landing effect and resets the
 * main logic after one second. In both cases Reset then restores visibility, physics and scale.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class ThrowFlowerpot : MonoBehaviour
{
    public AudioPlay audioPlayScript;
    public GameObject land_effect;
    public GameObject throwObject;
    public MainLogic mainLogicScript;
    public TargetMovement targetMovementScript;
    public Renderer flowerRenderer;
    private Vector3 originalScale;
    public virtual void Awake() {
        // The layer follows the stored LockedFlowerpot value; values other than -1 and 1 keep the
        // layer set in the scene.
        if (PlayerPrefs.GetInt("LockedFlowerpot") == -1) this.gameObject.layer = 18;
        else if (PlayerPrefs.GetInt("LockedFlowerpot") == 1) this.gameObject.layer = 8;
        // Taken in Awake, before any throw can change the scale, so Reset has a baseline to
        // restore.
        this.originalScale = this.throwObject.transform.localScale;
    }
    public virtual void Reset() {
        this.flowerRenderer.enabled = false;
        this.rigidbody.isKinematic = false;
        this.throwObject.renderer.enabled = true;
        this.throwObject.transform.localScale = this.originalScale;
    }
    public virtual IEnumerator OnCollisionEnter(Collision collisionInfo) {
        // Kinematic holds the pot where it hit until Reset clears it.
        this.rigidbody.isKinematic = true;
        this.throwObject.renderer.enabled = false;
        if (collisionInfo.gameObject.name == "Target") {
            this.audioPlayScript.PlaySoundInRandom();
            TargetMovement.continuousHit++;
            this.targetMovementScript.Reaction(TargetMovement.continuousHit);
            // Shown during the three-second wait, then hidden again by Reset.
            this.flowerRenderer.enabled = true;
            yield return new WaitForSeconds(3);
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
        var go = Spawner.Spawn(this.land_effect, this.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2);
        Spawner.Destroy(go);
    }
}
