/*
 * Handles landing for a throwable made of three meshes, all hidden on contact and shown again by
 * Reset. A target hit extends the shared streak and re-arms after 3.5 seconds. Any other contact
 * clears the streak and shows a landing effect, then after one second resets the main logic and
 * re-arms.
 */
using UnityEngine;
using System.Collections;

public class ThrowScoreBoard : MonoBehaviour {
    public AudioPlay audioPlayScript;
    public GameObject land_effect;
    public GameObject[] throwObject;
    public MainLogic mainLogicScript;
    public TargetMovement targetMovementScript;
    
    private Vector3 originalScale;

    public void Start()
    {
        // Requires at least three array entries; only the third entry's scale is recorded here and
        // restored by Reset.
        originalScale = throwObject[2].transform.localScale;
    }

    public void Reset()
    {
        throwObject[0].renderer.enabled = true;
        throwObject[1].renderer.enabled = true;
        throwObject[2].renderer.enabled = true;
        rigidbody.isKinematic = false;
        throwObject[2].transform.localScale = originalScale;
    }

    public IEnumerator OnCollisionEnter(Collision collisionInfo)
    {
        // Making the body kinematic stops physics from moving it, so it stays where it landed
        // until Reset turns physics back on.
        rigidbody.isKinematic = true;
        throwObject[0].renderer.enabled = false;
        throwObject[1].renderer.enabled = false;
        throwObject[2].renderer.enabled = false;

        if (collisionInfo.gameObject.name == "Target")
        {
            audioPlayScript.PlaySoundInRandom();
            TargetMovement.continuousHit++;
            targetMovementScript.Reaction(TargetMovement.continuousHit);
            yield return new WaitForSeconds(3.5f);
            Reset();
        }
        else
        {
            audioPlayScript.PlayCommonSound();
            StartCoroutine(ShowEffect());
            TargetMovement.continuousHit = 0;
			yield return new WaitForSeconds(1);
			mainLogicScript.Reset();
			Reset();
        }
    }

    public IEnumerator ShowEffect()
    {
        GameObject go = Spawner.Spawn(land_effect, transform.position, land_effect.transform.rotation);
        yield return new WaitForSeconds(2);
        Spawner.Destroy(go);
    }
}
