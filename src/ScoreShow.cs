/*
 * Keeps the current score and best record in PlayerPrefs and on two TextMeshes, and UpdateScore
 * updates both.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreShow : MonoBehaviour
{
    public TextMesh currentScoreTextMesh;
    public TextMesh recordTextMesh;
    private int currentScore;
    private int record;

    public virtual void Awake()
    {
        currentScore = PlayerPrefs.GetInt("playerScore");
        currentScoreTextMesh.text = currentScore.ToString();
        record = PlayerPrefs.GetInt("playerRecord");
        recordTextMesh.text = record.ToString();
    }

    public virtual void UpdateScore(int i)
    {
        // Zero is a reset, not an increment.
        if (i == 0)
        {
            currentScoreTextMesh.text = "0";
            currentScore = 0;
            PlayerPrefs.SetInt("playerScore", currentScore);
            return;
        }

        currentScore += i;

        // The score is capped at 9999, so 9990 plus 20 stores 9999.
        if (currentScore >= 9999)
        {
            currentScore = 9999;
        }

        PlayerPrefs.SetInt("playerScore", currentScore);
        currentScoreTextMesh.text = currentScore.ToString();

        // Only a score above the record updates it, saves it and submits it to the leaderboard.
        if (currentScore <= record)
        {
            return;
        }

        record = currentScore;
        recordTextMesh.text = record.ToString();
        PlayerPrefs.SetInt("playerRecord", record);
        Menu1.openFeint.SubmitScore("YOUR_LEADERBOARD_ID", record);
    }
}
