using System;
using UnityEngine;

[Serializable]
public class Menu2 : MonoBehaviour
{
    /// <summary>
    /// True from launch, and again on leaving the game, so that the same back press doesn't quit
    /// the menu; Menu1 clears it 0.1 s after its start.
    /// </summary>
    public static bool happenOnce = true;
    public RateHint rateHint;

    public virtual void Update()
    {
        if (!Input.GetKey(KeyCode.Escape) || happenOnce)
        {
            return;
        }

        // When the rate dialog is due it shows instead of leaving.
        if (rateHint && rateHint.EnoughTimes())
        {
            return;
        }

        happenOnce = true;
        Application.LoadLevel(0);
    }
}
