/*
 * Runs an object that is held at the hand, thrown toward the camera collider, and judged when it
 * hits something. ShowThrowobackThing picks and shows the next item and enables the component, so
 * Update keeps it at the hand. ThrowBack then releases it with a velocity. OnCollisionEnter hides
 * it, schedules Reset to bring it back to the hand, and either applies the camera-hit penalties or
 * counts a miss. The index i and beforeThrow are shared by these calls, so ShowThrowobackThing
 * must run before ThrowBack.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class ThrowBackObject : MonoBehaviour
{
    public BarShow barShowScript;
    public AudioPlay audioPlayScript;
    public Transform hand;
    public Transform camera_collider;
    public GameObject[] throwobackThing;
    public BlurEffect blurEffect;
    public MoveCamera movecamera;
    public TargetMovement targetMovementScript;
    public ScoreShow scoreShowScript;
    public GoldAmountShow goldAmountShowScript;
    /// <summary>
    /// True from ShowThrowobackThing until ThrowBack; Update follows the hand only while this is
    /// true.
    /// </summary>
    private bool beforeThrow = true;
    private int i;
    private int suddenThrow = -1;
    public virtual void Awake() {
        // Layer 12 stops colliding with these five layers before any throw happens.
        UnityEngine.Physics.IgnoreLayerCollision(12, 0);
        UnityEngine.Physics.IgnoreLayerCollision(12, 8);
        UnityEngine.Physics.IgnoreLayerCollision(12, 9);
        UnityEngine.Physics.IgnoreLayerCollision(12, 11);
        UnityEngine.Physics.IgnoreLayerCollision(12, 13);
        this.TurnOffRenderer();
        // Disabled so Update does not run until ShowThrowobackThing enables it.
        this.enabled = false;
    }
    public virtual void GetThrwoBackThing() {
    }
    public virtual void Update() {
        if (this.throwobackThing[this.i].renderer.enabled && this.beforeThrow) {
            this.transform.position = this.hand.position;
            this.transform.LookAt(new Vector3(-40, 3, 0));
        }
    }
    public virtual void ShowThrowobackThing() {
        // Advances before showing. With three items and i at 0, the first call shows item 1, then
        // item 2, then item 0.
        this.i = (this.i + 1) % this.throwobackThing.Length;
        this.beforeThrow = true;
        this.TurnOffRenderer();
        this.throwobackThing[this.i].renderer.enabled = true;
        this.transform.position = this.hand.position;
        this.enabled = true;
    }
    public virtual void ThrowBack() {
        this.beforeThrow = false;
        this.enabled = false;
        this.rigidbody.isKinematic = false;
        this.throwobackThing[this.i].renderer.enabled = true;
        this.transform.position = this.hand.position;
        // Speed is fixed at 30 along the unit direction to the camera collider, whatever the
        // distance.
        this.rigidbody.velocity = Vector3.Normalize(this.camera_collider.position - this.transform.position) * 30;
        if (this.i == 0) this.audioPlayScript.PlayCertainSound(0);
        else this.audioPlayScript.PlayCertainSound(2);
    }
    public virtual IEnumerator Reset() {
        yield return new WaitForSeconds(0.1f);
        this.rigidbody.isKinematic = false;
        this.rigidbody.velocity = Vector3.zero;
        this.rigidbody.angularVelocity = Vector3.zero;
        this.transform.position = this.hand.position;
    }
    public virtual IEnumerator OnCollisionEnter(Collision collision) {
        this.throwobackThing[this.i].renderer.enabled = false;
        this.rigidbody.isKinematic = true;
        // Reset waits 0.1 s, then clears both velocities and moves the object back to the hand.
        this.StartCoroutine_Auto(this.Reset());
        if (collision.gameObject.name == "Eye_camera") {
            this.audioPlayScript.PlayCertainSound(1);
            TargetMovement.continuousHit = 0;
            this.goldAmountShowScript.UpdateGoldAmount(-5);
            this.movecamera.CameraShaking();
            this.scoreShowScript.UpdateScore(0);
            // Integer division: a 1280-pixel-wide screen takes 91 off the bar.
            this.barShowScript.UpdateBar(-UnityEngine.Screen.width / 14);
            this.blurEffect.enabled = true;
            // The blur stays on for 5 seconds, and the coroutine ends once it is turned off.
            yield return new WaitForSeconds(5);
            this.blurEffect.enabled = false;
        }
        else {
            if (PlayerPrefs.GetInt("LeanPhoneOnce") == 1) PlayerPrefs.SetInt("LeanPhoneOnce", -1);
            this.audioPlayScript.PlaySpecialSound();
            // Starting from -1, successive misses give 0, 1, 2, 0, 1…, so sudden throw turns on at
            // the 2nd, 5th and 8th miss.
            this.suddenThrow = (this.suddenThrow + 1) % 3;
            if (this.suddenThrow == 1) this.targetMovementScript.TurnOnSuddenThrow();
        }
    }
    public virtual void TurnOffRenderer() {
        foreach (var go in this.throwobackThing) {
            go.renderer.enabled = false;
        }
    }
}
