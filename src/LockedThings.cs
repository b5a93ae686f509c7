/*
 * Runs the purchase popup for locked throwables and for a one-throw guaranteed hit. Update
 * raycasts a new single touch against the lock objects, stores the touched object, picks its
 * picture with ShowWhichTexture and raises the static showLockTexture flag. OnGUI then draws the
 * popup, and its buy button calls StartHit for the hit item or Unlock for anything else. Both
 * spend gold read from the "TotalGold" PlayerPref through GoldAmountShow. MainLogic reads
 * showLockTexture so it ignores object selection while the popup is open.
 */
using System;
using UnityEngine;

[Serializable]
public class LockedThings : MonoBehaviour
{
    public AudioPlay audioPlayScript;
    public MainLogic mainLogicScript;
    private RaycastHit hit;
    private GoldAmountShow goldAmountShowScript;
    /// <summary>
    /// Static so MainLogic can read it. It is true while the popup is shown, and Update picks no
    /// new object until it is cleared.
    /// </summary>
    public static bool showLockTexture;
    private GameObject touchedObject;
    public Texture[] lockTexture;
    public Texture unlockNowTexture;
    public Texture nextTimeTexture;
    public Texture hitTexture;
    private Texture textureShownONGUI;

    public virtual void Awake()
    {
        goldAmountShowScript = (GoldAmountShow)GameObject.FindWithTag("GoldAmount").GetComponent(typeof(GoldAmountShow));
        // Default picture until a touch selects one.
        textureShownONGUI = lockTexture[0];
    }

    public virtual void OnGUI()
    {
        // The midpoint of the two tilt thresholds is (-0.3 + -0.5) / 2 = -0.4. Any tilt reading
        // above -0.4 closes the popup and skips drawing, so the popup only appears while the
        // device is tilted toward the lock view.
        if (!(Input.acceleration.x <= (MoveCamera.startMoving + MoveCamera.stopMoving) / 2))
        {
            showLockTexture = false;
            return;
        }

        if (showLockTexture)
        {
            GUI.Box(new Rect(0, Screen.height / 3, Screen.width, Screen.width / 2), textureShownONGUI);
            if (GUI.Button(new Rect(0, Screen.height / 3 + Screen.width / 2, Screen.width / 2, Screen.width / 4),
                    unlockNowTexture))
            {
                // The hit picture marks the guaranteed-hit item, and every other picture means an
                // object unlock.
                if (textureShownONGUI == hitTexture)
                {
                    StartHit();
                }
                else
                {
                    Unlock();
                }
            }

            if (GUI.Button(
                    new Rect(Screen.width / 2, Screen.height / 3 + Screen.width / 2, Screen.width / 2, Screen.width / 4),
                    nextTimeTexture))
            {
                showLockTexture = false;
            }
        }
    }

    public virtual void StartHit()
    {
        var totalGold = PlayerPrefs.GetInt("TotalGold");
        var price = 10;
        // If a guaranteed hit is already bought, the popup closes without charging again.
        if (mainLogicScript.GetOneHundredPercent())
        {
            showLockTexture = false;
        }
        else if (totalGold >= price)
        {
            // With 10 or more gold this charges 10, closes the popup and arms MainLogic's flag.
            // With less gold nothing changes and the popup stays open.
            goldAmountShowScript.UpdateGoldAmount(-price);
            showLockTexture = false;
            audioPlayScript.PlayCommonSound();
            mainLogicScript.SetOneHundredPercent(true);
        }
    }

    public virtual void Unlock()
    {
        var totalGold = PlayerPrefs.GetInt("TotalGold");
        // touchedObject is the one Update stored when the popup opened. A name missing from the
        // price table costs 0.
        var price = GetNumberOfGoldtoUnLock(touchedObject.name);
        if (totalGold >= price)
        {
            goldAmountShowScript.UpdateGoldAmount(-price);
            // Layer 8 is the layer MainLogic's selection raycast (mask 256 = 1 << 8) tests, so
            // this makes the object selectable as a throwable.
            touchedObject.layer = 8;
            SaveData(touchedObject.name);
            showLockTexture = false;
            audioPlayScript.PlayCommonSound();
        }
    }

    public virtual void Update()
    {
        if (Input.touchCount != 1)
        {
            return;
        }

        // While the popup is open, touches go to its GUI buttons instead of selecting another
        // object.
        if (showLockTexture)
        {
            return;
        }

        var touch = Input.GetTouch(0);
        var ray = Camera.main
            .ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0));
        // Mask 262144 is 1 << 18, so only layer-18 colliders within 9 units count, and only on the
        // touch's first frame.
        if (Physics.Raycast(ray, out hit, 9, 262144) &&
            touch.phase == TouchPhase.Began)
        {
            touchedObject = hit.collider.gameObject;
            ShowWhichTexture(hit.collider.gameObject.name);
            showLockTexture = true;
        }
    }

    public virtual void ShowWhichTexture(string touchedObjectName)
    {
        // A name with no case leaves the previous picture in place.
        switch (touchedObjectName)
        {
            case "ThrowBomb":
            {
                textureShownONGUI = lockTexture[0];
                break;
            }
            case "ThrowFlowerpot":
            {
                textureShownONGUI = lockTexture[1];
                break;
            }
            case "ThrowFlowervase":
            {
                textureShownONGUI = lockTexture[2];
                break;
            }
            case "ThrowDumbbell":
            {
                textureShownONGUI = lockTexture[3];
                break;
            }
            case "ThrowMatongxi":
            {
                textureShownONGUI = lockTexture[4];
                break;
            }
            case "100%Hit":
            {
                textureShownONGUI = hitTexture;
                break;
            }
        }
    }

    public virtual int GetNumberOfGoldtoUnLock(string objectName)
    {
        // Names with no case fall through and return 0.
        var price = 0;
        switch (objectName)
        {
            case "ThrowBomb":
            {
                price = 500;
                break;
            }
            case "ThrowFlowerpot":
            {
                price = 200;
                break;
            }
            case "ThrowFlowervase":
            {
                price = 100;
                break;
            }
            case "ThrowDumbbell":
            {
                price = 50;
                break;
            }
            case "ThrowMatongxi":
            {
                price = 20;
                break;
            }
        }

        return price;
    }

    public virtual void SaveData(string objectName)
    {
        // Only the five throwable names write a key; any other name writes nothing.
        switch (objectName)
        {
            case "ThrowBomb":
            {
                PlayerPrefs.SetInt("LockedBomb", 1);
                break;
            }
            case "ThrowFlowerpot":
            {
                PlayerPrefs.SetInt("LockedFlowerpot", 1);
                break;
            }
            case "ThrowFlowervase":
            {
                PlayerPrefs.SetInt("LockedFlowervase", 1);
                break;
            }
            case "ThrowDumbbell":
            {
                PlayerPrefs.SetInt("LockedDumbbell", 1);
                break;
            }
            case "ThrowMatongxi":
            {
                PlayerPrefs.SetInt("LockedMatongxi", 1);
                break;
            }
        }
    }
}
