/*
 * Runs the title screen: in Awake the Play, Tutorial and OpenFeint buttons get start and end
 * rectangles, then OnGUI drops them under a constant acceleration and eases them onto their end
 * positions. Buttons switch between the menu, a paged tutorial drawn on a GUITexture, and a
 * full-screen loading image shown before level 1 loads. The bool flags are shared between OnGUI
 * and Update and pick what is drawn and whether the camera sways. Escape quits only while the
 * static Menu2.happenOnce is false, which Start clears 0.1 s after startup.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class Menu1 : MonoBehaviour
{
    public Texture openfeintTexture;
    public GUITexture tutorial;
    public Texture menuTexture;
    public Texture nextTexture;
    public Texture playTexture;
    public Texture tutorialTexture;
    public Texture moregameTexture;
    public GUISkin mySkin;
    public Texture[] stepTexture;
    public Texture loadlevelTexture;
    /// <summary>
    /// Index into stepTexture of the tutorial page on screen.
    /// </summary>
    private int indexOfStep;
    private bool showMenu = true;
    private bool showTutorial;
    private bool showMoreGame = true;
    private bool showNext = true;
    private bool moveCamera = true;
    private Rect playRect;
    private Rect tutorialRect;
    private Rect openfeintRect;
    private Rect playRectEnd;
    private Rect tutorialRectEnd;
    private Rect openfeintRectEnd;
    private float fallspeed;
    private float falltime;
    /// <summary>
    /// Downward acceleration in pixels per second squared that makes the buttons fall for timeout
    /// seconds.
    /// </summary>
    private float a;
    private float timeout = 2;
    private bool showLoadTexture;
    public static OpenFeintFacade openFeint;
    private string appName = "RockU Boss";
    private string key = "YOUR_OPENFEINT_PRODUCT_KEY";
    private string secret = "YOUR_OPENFEINT_PRODUCT_SECRET";
    private string id = "YOUR_OPENFEINT_APP_ID";
    
    public virtual void Awake ()
    {
        showLoadTexture = false;
        fallspeed = 0;
        falltime = 0;
        // Integer math on a 320x480 screen: h = 480*7/4 - 320/8 = 800, so a = 2*800/2/2 = 400.
        var h = Screen.height*7/4-Screen.width/8;
        a = 2*h/timeout/timeout;
        tutorial.pixelInset = new Rect(0,0,Screen.width,Screen.height);
        // Each start rectangle is its end rectangle moved up one screen height, so the falling
        // formulas in RectMoveToRect match these values at falltime 0.
        playRect = new Rect(Screen.width/4,Screen.height/4-Screen.height,Screen.width/2,Screen.width/4);
        playRectEnd = new Rect(Screen.width/4,Screen.height/4,Screen.width/2,Screen.width/4);
        tutorialRect = new Rect(Screen.width/4,Screen.height/4+Screen.width/4+Screen.width/16-Screen.height,Screen.width/2,Screen.width/4);
        tutorialRectEnd = new Rect(Screen.width/4,Screen.height/4+Screen.width/4+Screen.width/16,Screen.width/2,Screen.width/4);
        openfeintRect = new Rect(Screen.width/4,Screen.height/4+Screen.width/2+Screen.width/8-Screen.height,Screen.width/2,Screen.width/4);
        openfeintRectEnd = new Rect(Screen.width/4,Screen.height/4+Screen.width/2+Screen.width/8,Screen.width/2,Screen.width/4);
    }
    
    /// <summary>
    /// During the first timeout seconds y follows a*t²/2 from the start offset. On 320x480 Play
    /// reaches 400*4/2 - 360 = 440 at t = 2, below its end of 120. Afterwards all three move back
    /// toward their end y at half a screen height per second, about 1.3 s here.
    /// </summary>
    public virtual void RectMoveToRect ()
    {
        falltime += Time.deltaTime;
        if(falltime>timeout)
        {
            playRect.y = Mathf.MoveTowards(playRect.y,playRectEnd.y,Time.deltaTime*Screen.height/2);
            tutorialRect.y = Mathf.MoveTowards(tutorialRect.y,tutorialRectEnd.y,Time.deltaTime*Screen.height/2);
            openfeintRect.y = Mathf.MoveTowards(openfeintRect.y,openfeintRectEnd.y,Time.deltaTime*Screen.height/2);
        }
        else
        {         
            playRect.y = a * falltime * falltime / 2 - (Screen.height*3) / 4;
            tutorialRect.y = a * falltime * falltime / 2 + Screen.height/4+Screen.width/4+Screen.width/16-Screen.height;
            openfeintRect.y = a * falltime * falltime / 2 + Screen.height/4+Screen.width/2+Screen.width/8-Screen.height;
        }
    }
    
    public virtual IEnumerator Start ()
    {
        openFeint = new OpenFeintFacade();
        Init();
        yield return new WaitForSeconds(0.1f);
        Menu2.happenOnce = false;
    }
    
    public virtual void Init ()
    {
        // Initialises OpenFeint only on a device and only when it is neither initialised nor
        // logged in.
        if(!Application.isEditor&&!openFeint.isUserLoggedIn()&&!openFeint.isInitialized())openFeint.Init(appName,key,secret,id,OpenFeintFacade.Orientation.kOrientationPortrait);
    }
    
    public virtual void OnGUI ()
    {
        // After Play this full-screen image is the only thing drawn while the level loads.
        if(showLoadTexture)
        {
            GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loadlevelTexture);
            return;
        }
        GUI.skin = mySkin;
        if(showMenu)
        {
            // OnGUI runs several times per frame, once per event, so the animation steps only on
            // Repaint to advance once per frame.
            if(Event.current.type==EventType.Repaint)RectMoveToRect();
            if(GUI.Button(playRect,playTexture))
            {
                showLoadTexture = true;
                showMenu = false;
                moveCamera = false;
                Application.LoadLevel(1);
            }
            if(GUI.Button(tutorialRect,tutorialTexture))
            {
                showMoreGame = false;
                showTutorial = true;
                showMenu = false;
                moveCamera = false;
            }
            if(GUI.Button(openfeintRect,openfeintTexture))
            {
                openFeint.LaunchDashboard();
            }
            // Until Play settles on its end y, this return leaves out the more-games button.
            if(!Mathf.Approximately(playRect.y,playRectEnd.y))return;
        }
        else if(showTutorial)
        {
            tutorial.enabled = true;
            if(GUI.Button(new Rect(Screen.width/16,(Screen.height-(Screen.width*5)/32),(Screen.width*5)/16,(Screen.width*5)/32),menuTexture))
            {
                showTutorial = false;
                showMenu = true;
                showNext = true;
                indexOfStep = 0;
                // Sets the tutorial back to page 0 so reopening it starts at the first page.
                tutorial.texture = stepTexture[indexOfStep];
                tutorial.enabled = false;
                moveCamera = true;
                showMoreGame = true;
            }
            if(showNext)
            {
                if(GUI.Button(new Rect((Screen.width*5)/8,(Screen.height-(Screen.width*5)/32),(Screen.width*5)/16,(Screen.width*5)/32),nextTexture))
                {
                    indexOfStep++;
                    tutorial.texture = stepTexture[indexOfStep];
                    // With 4 pages, clicks show pages 1, 2 and 3. At 3 the Next button hides and
                    // the index resets to 0, though page 3 stays shown.
                    if(indexOfStep==stepTexture.Length-1)
                    {
                        showNext = false;
                        indexOfStep = 0;
                    }
                }
            }
        }
        if(showMoreGame)
        {
            // An invisible button inset 13% on each side of the 1/6-width square in the
            // bottom-right corner. The texture drawn after it covers it.
            if(GUI.Button(new Rect(Screen.width*5/6+Screen.width*1/6*0.13f,Screen.height-Screen.width*1/6+Screen.width*1/6*0.13f,Screen.width*1/6*0.74f,Screen.width*1/6*0.74f),string.Empty))
            {
                Application.OpenURL("market://search?q="+"pub:JalteFen");
            }
            GUI.DrawTexture(new Rect(Screen.width*5/6,Screen.height-Screen.width*1/6,Screen.width*1/6,Screen.width*1/6),moregameTexture);
        }
    }
    
    public virtual void Update ()
    {
        if(moveCamera)
        {
            // Rounding moves the switch to half seconds: t%6 of 3 to 5 pans toward -42.69, else
            // back toward -40.85. At 1 unit per second the 1.84-unit move ends within each
            // 3-second phase.
            var t = (int)Mathf.Round(Time.timeSinceLevelLoad);
            if((t%6)>2)
            {
                var pos = Camera.main.transform.position;
                pos.x = Mathf.MoveTowards(Camera.main.transform.position.x,-42.69f,Time.deltaTime);
                Camera.main.transform.position = pos;
            }
            else
            {
                var pos2 = Camera.main.transform.position;
                pos2.x = Mathf.MoveTowards(Camera.main.transform.position.x,-40.85f,Time.deltaTime);
                Camera.main.transform.position = pos2;
            }
        }
        if(Input.GetKey(KeyCode.Escape)&&!Menu2.happenOnce)Application.Quit();
    }
    
    /// <summary>
    /// Waits 0.1 s, then clears Menu2.happenOnce so Escape can quit again.
    /// </summary>
    public virtual IEnumerator ChangeHappenOnce ()
    {
        yield return new WaitForSeconds(0.1f);
        Menu2.happenOnce = false;
    }
}
