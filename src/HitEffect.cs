using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class HitEffect : MonoBehaviour
{
    public Texture[] starTexture;

    /// <summary>
    /// Turns the stars every 0.1 s for the 3 s that TargetMovement waits, then hides them.
    /// </summary>
    public virtual IEnumerator StarTextureAnimation()
    {
        renderer.enabled = true;
        for (var i = 0; i < 30; i++)
        {
            renderer.material.mainTexture = starTexture[i % starTexture.Length];
            yield return new WaitForSeconds(0.1f);
        }
        renderer.enabled = false;
    }
}
