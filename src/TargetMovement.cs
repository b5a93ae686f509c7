/*
 * Drives a boss character that wanders between waypoints, turns to search for the player's camera,
 * and reacts when something thrown hits it. FixedUpdate runs a small state machine: state0 walks,
 * and state1 stops, searches, and throws back once the camera is spotted. Reaction is the entry
 * point for each throw result; it updates score, progress bar and gold, then hands off to a
 * per-state coroutine. The flags Hit, urgency, stopUpdating and fullBarState are shared between
 * FixedUpdate and these coroutines, and gate which branch runs on each physics step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TargetMovement : MonoBehaviour {
	
	/// <summary>
	/// for throwback scripts
	/// </summary>
	private Animation boss_animation;
	private	SkinnedMeshRenderer boss_renderer;
	/// <summary>
	/// Static and shared by every instance; Reaction and the state reaction methods take a
	/// parameter of the same name, which hides this field inside them.
	/// </summary>
	static public   int continuousHit;
	
		/// <summary>
	/// for throwback scripts
	/// </summary>
	public LeanPhone leanPhoneScript;
	public GameObject angerFireParticle;
	public GameObject angerSignParticle;
	public BarShow barShowScript;
	public AudioPlay audioPlayScript;
	public Ouch ouchScript;
	public HitEffect hitEffect;
	public ThrowBackObject throwback;
	public Texture[] texture;
	public Transform[] obj;
	public MainLogic mainLogic;
	public ScoreShow scoreShowScript;
	public GoldShow goldShowScript;
	
	private float 	suddenActionTime;
	private bool  suddenThrow;
	private bool  suddenLook;
	private float startLooking = -1;
	
	private int i =0;
	private int last_i = 0;
	private bool Hit;              
	private State currentState;  
	
	private Transform[] eye = new Transform[3];
	private float look_time;

	private bool NotFind = true;
	private float count_down;
	private float last_time;
	private int timeShow = 0;
	private bool urgency = false;
	private bool stopUpdating = false;
	private Quaternion rotationAtNotFind;
	private Quaternion rotationAtFind;
	private string throwObjectName;
	private bool fullBarState = false;
	
	
	/// <summary>
	/// Awake before start, assign value to variable under enabled = false scripted game object
	/// </summary>
	
	public virtual void Awake(){
		// The anger particles stay hidden until ActionForFullBar turns them on and off again.
		angerFireParticle.active = false;
		angerSignParticle.active = false;
	}

	public virtual void Start () {
		boss_animation = GetComponentInChildren(typeof(Animation)) as Animation;
		boss_renderer = GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		
		// The boss needs child objects named eye0, eye1 and eye2; Find returns null otherwise.
		eye[0] = transform.Find("eye0");
		eye[1] = transform.Find("eye1");
		eye[2] = transform.Find("eye2");
		
		//defind wrapping mode(animation mode)
		boss_animation["up"].wrapMode = WrapMode.ClampForever;
		boss_animation["walk"].wrapMode = WrapMode.Loop;
	
		boss_animation["yun"].wrapMode = WrapMode.Once;	
		boss_animation["L_head"].wrapMode = WrapMode.Once;
		boss_animation["R_head"].wrapMode = WrapMode.Once;
		boss_animation.Play("walk");
		transform.LookAt(obj[0]);
	}
	
	/// TargetMovement Property
	public virtual void UpdateBar(){
		float addValue = 0f;
		switch(throwObjectName){
			case "ThrowCake":
			case "ThrowScoreBoard":
			case "ThrowSwimRing":
			case "ThrowBucket":
					  // Integer division, so a 1200-pixel-wide screen gives 1200/2/6 = 100 here
					  // and 1200/2/5 = 120 below; any other name adds 0.
					  addValue = UnityEngine.Screen.width/2/6;
					  break;
			case "ThrowMatongxi":
			case "ThrowDumbbell":
			case "ThrowFlowervase":
			case "ThrowFlowerpot":
			case "ThrowBomb":
					  addValue = UnityEngine.Screen.width/2/5;
					  break;
		}	
		barShowScript.UpdateBar(addValue);
	}
	public virtual IEnumerator ActionForFullBar(){
		// Hit stops the forward walk in FixedUpdate, and fullBarState makes FixedUpdate turn the
		// boss toward (-40,1,0) for the whole sequence.
		boss_animation.Stop();
		Hit = true;     
		fullBarState = true;
		angerFireParticle.active = true;
		angerSignParticle.active = true;
		yield return new WaitForSeconds(0.2f);
		boss_renderer.material.mainTexture = texture[2];
		boss_animation.Play("up");
		yield return new WaitForSeconds(1);
		// Three throw-backs, each taking 0.7 + 4.3 = 5 seconds, so the whole sequence lasts about
		// 0.2 + 1 + 15 = 16.2 seconds.
		for(int times = 0; times < 3; times++){
			throwback.ShowThrowobackThing();
			boss_animation.Play("yubei");
		    boss_animation.PlayQueued("throw", QueueMode.CompleteOthers);
			yield return new WaitForSeconds(0.7f);
			throwback.ThrowBack();
			yield return new WaitForSeconds(4.3f);
		}
		barShowScript.Reset();
		angerFireParticle.active = false;
		angerSignParticle.active = false;
		Walk();
		// This is cleared only after Walk, so Reaction cannot start a second full-bar sequence
		// while this one runs.
		fullBarState = false;
	}
	/// end TargetMovement Property
	
	public virtual void ExchangeRotation(){
		Quaternion temp = rotationAtFind;
		rotationAtFind = rotationAtNotFind;
		rotationAtNotFind = temp;
	}
	
	public virtual void CheckLookAngle(){
		
		// Positions are mapped to 2D as (z, x), so the camera spot (0,-40) is the world point
		// x=-40, z=0. Atan2 then gives the yaw from +z toward +x, matching eulerAngles.y.
		Vector2 cameraPos = new Vector2(0,-40);
		Vector2 bossPos = new Vector2(transform.position.z,transform.position.x);
		Vector2 toTheCameraPos = cameraPos - bossPos;
		  	
		// Example: a boss at the origin gives toTheCameraPos (0,-40), Atan2(-40,0) = -90°, plus
		// 360 = 270. A boss with yaw 270 gives theAngle 0, which passes the 35° test.
		float deg = Mathf.Rad2Deg * Mathf.Atan2 (toTheCameraPos.y, toTheCameraPos.x)+360;
		float theAngle = Mathf.Abs(deg - transform.eulerAngles.y);
		
		if (theAngle < 35){
			//cast the ray
			Ray LOSray = new Ray (eye[0].position,  Camera.main.transform.position + new Vector3(0.5f, 0, 0) - eye[0].position);
			RaycastHit info = new RaycastHit();
			float distanceToTheCamera = (eye[0].transform.position - Camera.main.transform.position).magnitude;
			// Only colliders on layer 10 can block sight; the camera is found when nothing on that
			// layer lies between eye0 and the camera.
			int layerMask=( 1 << 10 );
			Debug.DrawRay(LOSray.origin, 100 * LOSray.direction);
			if (!Physics.Raycast (LOSray, out info, distanceToTheCamera, layerMask)){
				NotFind = false;
				// Clearing NotFind makes the next FixedUpdate step leave searching and turn to
				// face the camera.
				look_time= 0;
				boss_renderer.material.mainTexture = texture[3];
				audioPlayScript.PlayCommonSound(2,4);
			}
		}
	}
	
	public virtual void LookAround(){
		// look_time cycles from 0 to 4 seconds. For the first 2 it turns toward rotationAtFind,
		// and for the rest it turns toward rotationAtNotFind.
		look_time += Time.deltaTime;
		if ( look_time < 2 ) transform.rotation = Quaternion.Slerp (transform.rotation, rotationAtFind, Time.deltaTime * 3);
		else{
			transform.rotation = Quaternion.Slerp (transform.rotation, rotationAtNotFind, Time.deltaTime * 2);
		  	if (look_time > 4)  look_time = 0;
		}	
	}
	
	public virtual IEnumerator TargetThrowBack () {
		// A stored preference value of 1 makes the phone-lean effect start together with the
		// throw.
		if(PlayerPrefs.GetInt("LeanPhoneOnce") == 1)  leanPhoneScript.StartCoroutine_Auto(leanPhoneScript.LeanPhoneAtOnce());
		throwback.ShowThrowobackThing();
		boss_animation.Play("yubei");
		boss_animation.PlayQueued("throw", QueueMode.CompleteOthers);
		yield return new WaitForSeconds(0.7f);
		throwback.ThrowBack();
		yield return new WaitForSeconds(2);
		// Clearing urgency re-opens the state1 branch of FixedUpdate. State0 is set here first, so
		// that branch is not re-entered until a new reaction sets state1.
		urgency = false;
		currentState = State.state0;
		if(!fullBarState)  Walk();
	}
	
	public virtual bool LookAtCamera(){
		Quaternion rotation = Quaternion.LookRotation (new Vector3(-40,1,0) - transform.position);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation , Time.deltaTime * 8);
	
		// Compares only the w components, truncated to hundredths. For example, 0.7071 and 0.7093
		// both give 70 and count as facing the camera, while 0.699 and 0.701 give 69 and 70 and do
		// not.
		int x1 = (int)(Mathf.Abs(transform.rotation.w)*100);
		int x2 = (int)(Mathf.Abs(rotation.w)*100);
		return x1 == x2;
	}
	
	public virtual void TurnOnSuddenThrow(){
		currentState = State.state0;
		suddenThrow = true;
	}
	
	public virtual void SuddenLookAction()
	{
		Hit = true;     
		boss_animation.Stop("walk");
		boss_animation.Play("up");
		suddenLook = false;
		currentState = State.state1;
	}
	
	public virtual void FixedUpdate () {
		// Set by State0Reaction while the hit effect plays, which freezes both movement and state
		// changes.
		if(stopUpdating)  return;
		// Walks forward at 0.7 units per second whenever Hit is false.
		if(!Hit)  transform.Translate(Vector3.forward * Time.deltaTime * 0.7f);
		if(fullBarState){
			Hit = true;     
			Quaternion rotation = Quaternion.LookRotation (new Vector3(-40,1,0) - transform.position);
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation , Time.deltaTime * 3);
		}
		else if (currentState == State.state0 && suddenThrow){
			suddenActionTime += Time.deltaTime;
			// Fires with a 1% chance per step, or once 5 seconds have passed. If the device tilt
			// test fails, the timer keeps running, so the check repeats on every step after 5
			// seconds.
			if (Random.Range(0.0f, 1.0f) < 0.01f || suddenActionTime > 5){
				if (UnityEngine.Input.acceleration.x < -0.46f){
					suddenActionTime = 0;
					suddenThrow = false;
					// Entering state1 with NotFind already false skips the search and goes
					// straight to LookAtCamera and the throw-back.
					currentState = State.state1;
					NotFind = false;
					audioPlayScript.PlaySpecialSound();
				}
			}
		}	
		else if (currentState == State.state0 && suddenLook){
			suddenActionTime += Time.deltaTime;
			if (Random.Range(0.0f, 1.0f) < 0.005f || suddenActionTime > 4){
				suddenActionTime = 0;
				SuddenLookAction();
			}
		}	
		else if (currentState == State.state1 && !urgency){
			Hit = true;
			boss_animation.Stop("walk");
			if (NotFind){
				// A value of -1 means no search is in progress. The first search step records the
				// start time and the two turn targets: (-30,1,0) for searching and (-40,1,0) for
				// the camera.
				if ( startLooking == -1 )   {
					startLooking = Time.time;
					rotationAtNotFind = Quaternion.LookRotation (new Vector3(-30,1,0) - transform.position);
					rotationAtFind = Quaternion.LookRotation (new Vector3(-40,1,0) - transform.position);
				}
				else if ( Time.time - startLooking > 5 )  {    
					look_time = 0;
					Walk();
					startLooking = -1;
					currentState = State.state0;
				}
				
				LookAround();
				CheckLookAngle();
				last_time = Time.time;
			} 
			else{
			  	// Keeps turning each step until LookAtCamera reports a match. Setting urgency then
			  	// stops this branch from starting the throw-back coroutine again.
			  	if (!LookAtCamera())	return;
				urgency = true;
				StartCoroutine_Auto(TargetThrowBack());
				startLooking = -1;
				NotFind = true;
			}
		}	
	}
	
	public virtual void OnTriggerEnter(){
		ChangeRoute();
	}
	public virtual void ChangeRoute(){
		int newi = Random.Range (0, obj.Length);
		// Picks a waypoint that is neither the current one nor the previous one. This needs at
		// least three entries in obj, or the loop cannot end.
		while (newi == i || last_i == newi) { newi = Random.Range (0, obj.Length); }
		last_i = i;
		i = newi;
		transform.LookAt (obj[i%(obj.Length)]);
	}
	public virtual void Walk(){
		Hit = false; 
		boss_animation.Play("walk");
		ChangeRoute();
		boss_renderer.material.mainTexture = texture[0];
	}
	
	public virtual void Reaction(int continuousHit){
		// The object name chosen here also decides the bar increase, the texture change and the
		// hit animation.
		throwObjectName = mainLogic.GetThrowObject().gameObject.name;
		if(continuousHit >= 1){ //hit
			suddenThrow = false;
			scoreShowScript.UpdateScore(2);
			/// <summary>
			/// handle plus progress bar
			/// </summary>
			UpdateBar();
			// A full bar resets the throw logic and returns early, so the per-state reaction below
			// is skipped.
			if(barShowScript.CheckFull()){  //progress fulfill
				mainLogic.Reset();
				goldShowScript.TheRestFall();
				if(!fullBarState)  StartCoroutine_Auto(ActionForFullBar());
				return;
			}
			else{//progress doesn't fulfill
				// Gold count is continuousHit+1 clamped to 2–5: one hit gives 2, three hits give
				// 4, and seven hits give 5.
				int numOfGold = Mathf.Clamp(continuousHit + 1, 2, 5);
				goldShowScript.GoldFall(numOfGold);
				StartCoroutine_Auto(Change_boss_renderer());
			}
		}
		switch (currentState){
			case State.state0:
				StartCoroutine_Auto(State0Reaction(continuousHit));
				audioPlayScript.PlayCommonSound(0,1);
				break;
			case State.state1:
				StartCoroutine_Auto(State1Reaction(continuousHit));
				break;
			case State.state2:
				State2Reaction(continuousHit);
				break;
			case State.state3:
				State3Reaction(continuousHit);
				break;		
		}
	}
	
	public virtual IEnumerator State0Reaction(int continuousHit){  //猜中
		if (continuousHit >= 1){ 
			// stopUpdating stops FixedUpdate from moving or changing state until the hit animation
			// finishes. The boss then enters state1 and starts searching.
			stopUpdating = true;
			startLooking = -1;
			Hit = true;     
			boss_animation.Stop("walk");
			yield return StartCoroutine_Auto(ThrowEffectAnimation(throwObjectName));
			
			currentState = State.state1;
			stopUpdating = false;
		}else{
			Hit = false;     // 猜錯
			boss_animation.Play("walk");
			boss_renderer.material.mainTexture = texture[0];
		}
		mainLogic.Reset();
	}
	
	public virtual IEnumerator State1Reaction(int continuousHit){ //走路時打中
		if (continuousHit >= 1){ 
			// Adds 3 on top of the 2 already added in Reaction.
			scoreShowScript.UpdateScore(3);
			// wait for  gravity
			yield return new WaitForSeconds(2);
		}else{  // 走間隙差一點點打中
			Hit = false;     
			boss_animation.Play("walk");
			boss_renderer.material.mainTexture = texture[0];
		}
		
		mainLogic.Reset();	
	}
	public virtual void State2Reaction(int continuousHit){}
	public virtual void State3Reaction(int continuousHit){}
	
	public virtual IEnumerator Change_boss_renderer(){
		switch(throwObjectName){
			case "ThrowCake":
					boss_renderer.material.mainTexture = texture[1];
					yield return new WaitForSeconds(3);
					boss_renderer.material.mainTexture = texture[0];
					break;
			case "ThrowBomb":
					boss_renderer.material.mainTexture = texture[5];
					yield return new WaitForSeconds(3);
					// A texture already reset to texture[0] during the 3-second wait, for example
					// by Walk, is left alone.
					if(boss_renderer.material.mainTexture != texture[0])
						boss_renderer.material.mainTexture = texture[4];
		            break;
		}
	}
	
	public virtual IEnumerator ThrowEffectAnimation(string objectName){
		switch(objectName){
			case "ThrowCake":
					// Chooses the head-turn clip by comparing the world x of eye2 with eye1.
					if(eye[2].position.x >= eye[1].position.x)  boss_animation.Play("L_head");
					else  boss_animation.Play("R_head");
					boss_animation.PlayQueued("up", QueueMode.CompleteOthers);
					yield return new WaitForSeconds(2);
					break;
			case "ThrowBomb":
					// This case waits 1 + 3 = 4 seconds in total, longer than any other object,
					// before State0Reaction moves to state1.
					if(eye[2].position.x >= eye[1].position.x)  boss_animation.Play("L_head");
					else  boss_animation.Play("R_head");
					boss_animation.PlayQueued("yun", QueueMode.CompleteOthers);
					boss_animation.PlayQueued("up", QueueMode.CompleteOthers);  
					yield return new WaitForSeconds(1);
					hitEffect.transform.position = transform.position + new Vector3(0,1.5f ,0); 
					hitEffect.StartCoroutine_Auto(hitEffect.StarTextureAnimation());
					yield return new WaitForSeconds(3);
					break;
			case "ThrowFlowerpot":
					boss_animation.Play("yun");
					boss_animation.PlayQueued("up", QueueMode.CompleteOthers); 
					yield return new WaitForSeconds(3);
					break;
			case "ThrowDumbbell":
			case "ThrowFlowervase":
					boss_animation.Play("yun");
					boss_animation.PlayQueued("up", QueueMode.CompleteOthers); 
					
					// Each hit has an even chance of showing the star effect or the ouch
					// animation.
					if(Random.value <= 0.5f){
						hitEffect.transform.position = transform.position + new Vector3(0,1.5f, 0); 
				       	hitEffect.StartCoroutine_Auto(hitEffect.StarTextureAnimation());
					}else	ouchScript.StartCoroutine_Auto(ouchScript.PlayAnimation());
					boss_renderer.material.mainTexture = texture[4];
					yield return new WaitForSeconds(3);
					break;
			case "ThrowScoreBoard":
					boss_animation.Play("yun");
					boss_animation.PlayQueued("up", QueueMode.CompleteOthers);
					ouchScript.StartCoroutine_Auto(ouchScript.PlayAnimation());
					boss_renderer.material.mainTexture = texture[4];
					yield return new WaitForSeconds(3);
					break;
			case "ThrowSwimRing":
					boss_animation.PlayQueued("up", QueueMode.CompleteOthers);
					yield return new WaitForSeconds(2);
					break;
			case "ThrowBucket":
					boss_animation.Play("yun");
					boss_animation.PlayQueued("up", QueueMode.CompleteOthers);
					yield return new WaitForSeconds(2);
					break;
			default:
					boss_animation.PlayQueued("up", QueueMode.CompleteOthers);
					yield return new WaitForSeconds(2);
					break;
		}	
	}
}
