/*
 * Shows a hidden skinned mesh only while its "Ouch" animation plays once, then hides it again; a
 * call made while the mesh is already visible returns at once.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Ouch : MonoBehaviour
{
    public SkinnedMeshRenderer rendererInChildren;

    public virtual void Awake()
    {
        animation["Ouch"].wrapMode = WrapMode.Once;
        rendererInChildren.enabled = false;
    }

    public virtual IEnumerator PlayAnimation()
    {
        if (rendererInChildren.enabled)
        {
            yield break;
        }

        rendererInChildren.enabled = true;
        animation.Play("Ouch");
        var length = animation["Ouch"].length;
        yield return new WaitForSeconds(length);
        rendererInChildren.enabled = false;
    }
}
