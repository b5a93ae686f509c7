/*
 * Shows a prompt to rate or skip after enough counted events, keeping the count in the
 * "RateHintOnce" PlayerPref. Awake disables the component so OnGUI draws nothing until EnoughTimes
 * returns true. A stored value of 8 means the player chose to rate, and the object removes itself.
 */
using System;
using UnityEngine;

[Serializable]
public class RateHint : MonoBehaviour
{
    public Texture ratehintTexture;
    public Texture loadlevelTexture;
    private int switchOnRateHint;
    private bool showLoadTexture;

    public virtual void Awake()
    {
        enabled = false;

        showLoadTexture = false;
        switchOnRateHint = PlayerPrefs.GetInt("RateHintOnce");
        if (switchOnRateHint == 8)
        {
            enabled = false;
            Destroy(gameObject);
        }
        else if (switchOnRateHint >= 4)
        {
            // A count left at 4 or more restarts at 2, so the prompt returns two calls after a
            // skipped visit.
            switchOnRateHint = 2;
            PlayerPrefs.SetInt("RateHintOnce", 2);
        }
    }

    public virtual void OnGUI()
    {
        if (GUI.Button(
                new Rect(Screen.width / 8, Screen.height / 4 + Screen.width / 8, Screen.width / 2 - Screen.width / 8,
                    Screen.width / 4 * 0.9f), "rate"))
        {
            Application.OpenURL("market://details?id=com.example.jumpgame");
            PlayerPrefs.SetInt("RateHintOnce", 8);
            showLoadTexture = true;
            // Destroy takes effect at the end of the frame, so the rest of this OnGUI pass still
            // runs and draws the loading texture.
            Destroy(gameObject);
        }

        if (GUI.Button(
                new Rect(Screen.width / 2, Screen.height / 4 + Screen.width / 8, Screen.width / 2 - Screen.width / 8,
                    Screen.width / 4 * 0.9f), "notnow"))
        {
            switchOnRateHint = 0;
            PlayerPrefs.SetInt("RateHintOnce", switchOnRateHint);
            // Resetting to 0 means four more EnoughTimes calls before the next prompt.
            Application.LoadLevel(0);
        }
        else
        {
            GUI.DrawTexture(new Rect(0, Screen.height / 4, Screen.width, Screen.width / 2), ratehintTexture);
            if (showLoadTexture)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadlevelTexture);
            }
        }
    }

    public virtual bool EnoughTimes()
    {
        // Starting from 0, calls give 1, 2 and 3 (false), then 4 (true).
        switchOnRateHint++;
        PlayerPrefs.SetInt("RateHintOnce", switchOnRateHint);
        if (switchOnRateHint < 4)
        {
            return false;
        }

        enabled = true;
        return true;
    }
}
