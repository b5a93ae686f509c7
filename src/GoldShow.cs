using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GoldShow : MonoBehaviour
{
    /// <summary>
    /// Hidden while idle; a coin shows only as it falls.
    /// </summary>
    public GameObject[] coins;
    public Transform target;
    public GoldAmountShow goldAmountShowScript;

    /// <summary>
    /// The gold counts at once, however many idle coins there are to show it.
    /// </summary>
    public virtual void GoldFall(int n)
    {
        goldAmountShowScript.UpdateGoldAmount(n);
        for (var i = 0; i < coins.Length && n > 0; i++)
        {
            if (coins[i].renderer.enabled) continue;
            StartCoroutine_Auto(Fall(coins[i]));
            n--;
        }
    }

    public virtual void TheRestFall()
    {
        var rest = 0;
        foreach (var coin in coins)
        {
            if (!coin.renderer.enabled) rest++;
        }
        GoldFall(rest);
    }

    /// <summary>
    /// Drops from 2 units over the boss to 1.5 under its centre, its feet, at 3 units a second.
    /// </summary>
    public virtual IEnumerator Fall(GameObject coin)
    {
        coin.renderer.enabled = true;
        coin.transform.position = target.position + new Vector3(0, 2, 0);
        while (coin.transform.position.y > target.position.y - 1.5f)
        {
            coin.transform.position -= new Vector3(0, 3 * Time.deltaTime, 0);
            yield return null;
        }
        coin.renderer.enabled = false;
    }
}
