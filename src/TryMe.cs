/*
 * Shows a bobbing prompt after two minutes in the level and again every 30 seconds, each time for
 * eight seconds. Once the scoreboard's height differs from exactly 10, a stored flag turns the
 * prompt off for good.
 */
using UnityEngine;
using System.Collections;

public class TryMe : MonoBehaviour {
    public GameObject scoreboardInScene;
    private float timeout = 120;
    private int switchOnTryMe;
    private float start = 10.35f;

    public void Awake()
    {
        gameObject.renderer.enabled = false;
        switchOnTryMe = PlayerPrefs.GetInt("TryMeHappenOnce");
        // A missing key reads as 0, so the first run stores 1. A stored 1 keeps the prompt armed
        // on later runs, and only -1 destroys it.
        if (switchOnTryMe == 0)
        {
            PlayerPrefs.SetInt("TryMeHappenOnce", 1);
            switchOnTryMe = 1;
        }
        else if (switchOnTryMe == -1)
        {
            enabled = false;
            Destroy(gameObject);
        }
    }

    public void Update()
    {
        if (scoreboardInScene.transform.position.y != 10)
        {
            gameObject.renderer.enabled = false;
            PlayerPrefs.SetInt("TryMeHappenOnce", -1);
            Destroy(gameObject);
            enabled = false;
        }
        if (switchOnTryMe == 1 && Time.timeSinceLevelLoad > timeout)
        {
            gameObject.renderer.enabled = true;
            timeout += 30;
            StartCoroutine(Finish());
        }
        if (gameObject.renderer.enabled)
        {
            // Moves 0.1 units per second toward start. The 0.05 gap between 10.35 and 10.4 takes
            // half a second, and then start flips to the other end.
            float step = Mathf.MoveTowards(gameObject.transform.position.y, start, Time.deltaTime / 10);
            Vector3 pos = gameObject.transform.position;
            pos.y = step;
            gameObject.transform.position = pos;
            if (Mathf.Approximately(gameObject.transform.position.y, 10.35f)) start = 10.4f;
            else if (Mathf.Approximately(gameObject.transform.position.y, 10.4f)) start = 10.35f;
        }


    }


    public IEnumerator Finish()
    {
        yield return new WaitForSeconds(8);
        gameObject.renderer.enabled = false;
    }
}

enum State : int{
    state0,state1,state2,state3
} ;
