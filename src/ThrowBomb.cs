/*
 * Handles a thrown bomb. Any collision freezes and hides it and leaves a one-second explosion. It
 * then either feeds the shared hit streak in TargetMovement, or resets that streak and the main
 * logic, before the bomb becomes throwable again.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class ThrowBomb : MonoBehaviour
{
    public AudioPlay audioPlayScript;
    public GameObject land_effect;
    public GameObject throwObject;
    public MainLogic mainLogicScript;
    public TargetMovement targetMovementScript;
    public GameObject bomb_explosion;
    public GameObject bomb_spark;
    private Transform targetTransform;
    public virtual void Awake() {
        // The layer is chosen from the stored LockedBomb value; any value other than -1 or 1 keeps
        // the layer set in the scene.
        if (PlayerPrefs.GetInt("LockedBomb") == -1) this.gameObject.layer = 18;
        else if (PlayerPrefs.GetInt("LockedBomb") == 1) this.gameObject.layer = 8;
    }
    public virtual void Start() {
    }
    public virtual void Reset() {
        this.throwObject.renderer.enabled = true;
        this.rigidbody.isKinematic = false;
        // Only the object named ThrowBomb gets its spark shown again.
        if (this.gameObject.name == "ThrowBomb") this.bomb_spark.renderer.enabled = true;
    }
    public virtual IEnumerator ExplosionDisappear(GameObject explosion) {
        yield return new WaitForSeconds(1);
        // The check skips the destroy if the explosion is already gone.
        if (explosion) Spawner.Destroy(explosion);
    }
    public virtual IEnumerator OnCollisionEnter(Collision collisionInfo) {
        this.rigidbody.isKinematic = true;
        this.throwObject.renderer.enabled = false;
        this.bomb_spark.renderer.enabled = false;
        var explosion = Spawner.Spawn(this.bomb_explosion, this.transform.position, Quaternion.identity);
        this.StartCoroutine_Auto(this.ExplosionDisappear(explosion));
        if (collisionInfo.gameObject.name == "Target") {
            this.audioPlayScript.PlaySoundInRandom();
            TargetMovement.continuousHit++;
            // Reaction receives the streak after the increment, so a third hit in a row passes 3.
            this.targetMovementScript.Reaction(TargetMovement.continuousHit);
            yield return new WaitForSeconds(5);
            this.Reset();
        }
        else {
            this.audioPlayScript.PlayCommonSound();
            // The position is copied now, so the landing effect appears where the bomb hit, after
            // one second, and lasts two.
            this.StartCoroutine_Auto(this.ShowEffect(this.transform.position));
            TargetMovement.continuousHit = 0;
            yield return new WaitForSeconds(1);
            // The main logic is reset only after a miss; a target hit waits five seconds and
            // resets the bomb alone.
            this.mainLogicScript.Reset();
            this.Reset();
        }
    }
    public virtual IEnumerator ShowEffect(Vector3 collision_position) {
        yield return new WaitForSeconds(1);
        var go = Spawner.Spawn(this.land_effect, collision_position, Quaternion.identity);
        yield return new WaitForSeconds(2);
        Spawner.Destroy(go);
    }
}
