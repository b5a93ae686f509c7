using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LeanPhone : MonoBehaviour
{
    public GUITexture leanPhoneTexture;

    public virtual void Awake()
    {
        // 0 means first run and becomes 1, which shows the hint until the first dodge stores -1.
        if (PlayerPrefs.GetInt("LeanPhoneOnce") == 0)
        {
            PlayerPrefs.SetInt("LeanPhoneOnce", 1);
        }
        leanPhoneTexture.enabled = false;
    }

    /// <summary>
    /// Shown while the boss winds up (0.7 s) and throws (2 s).
    /// </summary>
    public virtual IEnumerator LeanPhoneAtOnce()
    {
        leanPhoneTexture.enabled = true;
        yield return new WaitForSeconds(2.7f);
        leanPhoneTexture.enabled = false;
    }
}
