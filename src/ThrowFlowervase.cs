/*
 * Reacts to a thrown object landing. The first contact freezes the rigidbody and hides the mesh.
 * Hitting the object named "Target" raises the static streak on TargetMovement and re-arms after
 * five seconds. Any other contact plays the common sound, spawns a landing effect and clears the
 * streak, then one second later resets the main logic and re-arms.
 */
using UnityEngine;
using System.Collections;

public class ThrowFlowervase : MonoBehaviour {
    public AudioPlay audioPlayScript;
    public GameObject land_effect;
    public GameObject throwObject;
    public MainLogic mainLogicScript;
    public TargetMovement targetMovementScript;
    
    private Transform targetTransform;

    public void Awake()
    {
        // Only a stored -1 or 1 changes the layer; a missing key reads as 0 and leaves the layer
        // as set in the scene.
        if (PlayerPrefs.GetInt("LockedFlowervase") == -1) gameObject.layer = 18;
        else if(PlayerPrefs.GetInt("LockedFlowervase") == 1) gameObject.layer = 8;
    }

    public void Reset()
    {
        throwObject.renderer.enabled = true;
        rigidbody.isKinematic = false;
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
            yield return new WaitForSeconds(5);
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
