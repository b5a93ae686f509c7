/*
 * Handles landing for this throwable: contact freezes the body and hides the thrown mesh. A target
 * hit raises the shared streak, shows a second renderer for three seconds and re-arms. A miss
 * clears the streak and shows a landing effect, then one second later resets the main logic and
 * re-arms.
 */
using UnityEngine;
using System.Collections;

public class ThrowSwimRing : MonoBehaviour {
    public AudioPlay audioPlayScript;
    public GameObject land_effect;
    public GameObject throwObject;
    public MainLogic mainLogicScript;
    public TargetMovement targetMovementScript;
    public Renderer swimRingRenderer;

    private Vector3 originalScale;
    public void Start()
    {
        // Recorded once so Reset can put back the mesh's scale after any change made to it while
        // in play.
        originalScale = throwObject.transform.localScale;
    }

    public void Reset()
    {
        swimRingRenderer.enabled = false;
        rigidbody.isKinematic = false;
        throwObject.renderer.enabled = true;
        throwObject.transform.localScale = originalScale;
    }

    public IEnumerator OnCollisionEnter(Collision collisionInfo)
    {
        rigidbody.isKinematic = true;
        throwObject.renderer.enabled = false;

        if (collisionInfo.gameObject.name == "Target")
        {
            audioPlayScript.PlaySoundInRandom();
            TargetMovement.continuousHit++;
            targetMovementScript.Reaction(TargetMovement.continuousHit);
            swimRingRenderer.enabled = true;
            yield return new WaitForSeconds(3);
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
        // Unlike the other throwables, the effect spawns with no rotation instead of the prefab's
        // own.
        GameObject go = Spawner.Spawn(land_effect, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2);
        Spawner.Destroy(go);
    }
}
