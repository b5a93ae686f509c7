/*
 * Follows the same landing flow as the other throwables, with two additions: a target hit also
 * shows a renderer placed on the target, and Reset restores the thrown mesh's scale recorded in
 * Start. A miss clears the shared streak, shows a landing effect and resets the main logic after
 * one second; a hit skips that main-logic reset.
 */
using UnityEngine;
using System.Collections;

public class ThrowMatongxi : MonoBehaviour {
    public AudioPlay audioPlayScript;
    public GameObject land_effect;
    public GameObject throwObject;
    public MainLogic mainLogicScript;
    public TargetMovement targetMovementScript;
    public Renderer rendererInTarget;
    
    private Vector3 originalScale;

    public void Awake()
    {
        if (PlayerPrefs.GetInt("LockedMatongxi") == -1) gameObject.layer = 18;
        else if (PlayerPrefs.GetInt("LockedMatongxi") == 1) gameObject.layer = 8;
    }

    public void Start()
    {
        originalScale = throwObject.transform.localScale;
    }

    public void Reset()
    {
        rendererInTarget.enabled = false;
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
            // Shown here and hidden again by Reset, so it stays visible for the three-second wait.
            rendererInTarget.enabled = true;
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
        // This is started without being awaited, so the two-second effect outlives the one-second
        // wait and the Reset that follows by about a second.
        GameObject go = Spawner.Spawn(land_effect, transform.position, land_effect.transform.rotation);
        yield return new WaitForSeconds(2);
        Spawner.Destroy(go);
    }
}
