using System;
using UnityEngine;

[Serializable]
public class BarShow : MonoBehaviour
{
    public Texture barTexture;
    private float barLength;

    public virtual void OnGUI()
    {
        GUI.DrawTexture(new Rect(Screen.width / 4, Screen.width / 16, barLength, Screen.width / 16), barTexture);
    }

    /// <summary>
    /// Adds a hit's length or takes a throwback's, kept between empty and full, which is half the
    /// screen's width.
    /// </summary>
    public virtual void UpdateBar(float addValue)
    {
        barLength = Mathf.Clamp(barLength + addValue, 0, Screen.width / 2);
    }

    public virtual bool CheckFull()
    {
        return barLength >= Screen.width / 2;
    }

    public virtual void Reset()
    {
        barLength = 0;
    }
}
