/*
 * Keeps the player's gold total: it loads TotalGold from PlayerPrefs on Awake, adds each change,
 * saves it at once and shows it on its TextMesh.
 */
using System;
using UnityEngine;

[Serializable]
public class GoldAmountShow : MonoBehaviour
{
    private TextMesh goldTextMesh;
    private int totalGold;

    public virtual void Awake()
    {
        goldTextMesh = (TextMesh)GetComponent(typeof(TextMesh));
        totalGold = PlayerPrefs.GetInt("TotalGold");
        goldTextMesh.text = totalGold.ToString();
    }

    public virtual void UpdateGoldAmount(int i)
    {
        totalGold += i;
        PlayerPrefs.SetInt("TotalGold", totalGold);
        goldTextMesh.text = totalGold.ToString();
    }
}
