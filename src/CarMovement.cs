/*
 * Drives a four-wheeled WheelCollider car from on-screen touch controls and runs one timed parking
 * level around it. Each frame Update calls, in order, Wheels (steering angle and wheel-mesh spin),
 * SteeringWheel (turns drags on the lower-left wheel graphic into direksiyonaci), GasBreakGear
 * (turns held touches on the right-hand buttons into motor and brake torque and starts the timer),
 * Suspension, Timer and InterstitialAdShow. Trigger callbacks set the four checkpoint flags and
 * the crash flag, and OnGUI reads those flags to draw the controls and the pause, time-up, crash
 * and win screens, awarding stars from the time left and freezing Time.timeScale. Start hooks the
 * rating events, decides whether to show the first-run tutorial and loads the interstitial ad that
 * later screens show.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class CarMovement : MonoBehaviour {

	public WheelCollider wheelFL;
	public WheelCollider wheelFR;
	public WheelCollider wheelRL;
	public WheelCollider wheelRR;
	/// <summary>
	/// Speed (rigidbody velocity magnitude) at which Engine's steering range has fully narrowed
	/// from lowspeedsteerangle to highspeedsteerangle; Mathf.Lerp clamps its factor, so faster
	/// speeds keep the high-speed angle.
	/// </summary>
	float lowestSteerAtSpeed = 50f;
	float lowspeedsteerangle = 30;
	float highspeedsteerangle = 3;
	/// <summary>
	/// Brake torque that Engine puts on all four wheels when the Vertical button is not held, so
	/// the car slows down when the key is released.
	/// </summary>
	float decelarationSpeed = 8;
	/// <summary>
	/// Bounds on curretSpeed inside which torque is applied; they are compared with the rounded
	/// speed derived from the rear-left wheel's rpm.
	/// </summary>
	float topSpeed = 30;
	float maxReverseSpeed = 15;


	public Transform wheelFLtrans;
	public Transform wheelFRtrans;
	public Transform wheelRLtrans;
	public Transform wheelRRtrans;

	/// <summary>
	/// Base value that setTorques and setbrakeTorques multiply by their coefficient, e.g.
	/// setTorques(2f) puts 12 on each wheel and setbrakeTorques(4f) puts 24.
	/// </summary>
	float maxTorque = 6;

	/// <summary>
	/// Recomputed from wheelRL.rpm as 2π × radius × rpm × 60 / 1000 and rounded, e.g. radius 0.3 at
	/// 100 rpm gives 11.31, stored as 11.
	/// </summary>
	public float curretSpeed;
	float minSpeed;

	/// <summary>
	/// Ascending speed thresholds read by EngineSound; the first entry greater than curretSpeed
	/// picks the gear.
	/// </summary>
	public int [] gearRatio;
	public int gear;

	public GameObject spark;
	public GameObject collisionSound;
	public GameObject rightStop;
	public GameObject leftStop;

	public Texture pause;
	public GUISkin mySkin;
	public GUISkin tutorialSkin;
	public Texture myStar;
	public Texture blankStar;
	public Texture restart;
	public Texture next;
	public Texture levels;
	public Texture tick;
	public Texture timeIsUp;
	public Texture crash;

	/// <summary>
	/// Each flag is set while the car is inside the trigger tagged c1 to c4 and cleared on exit;
	/// OnGUI treats all four true at once as parked.
	/// </summary>
	bool isC1OK;
	bool isC2OK;
	bool isC3OK;
	bool isC4OK;
	/// <summary>
	/// Set by OnGUI on the win screen; it stops Timer and allows the interstitial and rating
	/// prompt.
	/// </summary>
	bool isParked;

	public float seconds;
	float minutes;
	public GUIText timerText;
	/// <summary>
	/// Stays false until a held touch lands in the gas column, so the countdown does not start
	/// before the player first accelerates.
	/// </summary>
	public bool isTimerStart;
	bool isTimeOver;
	bool isCrashed;

	/// <summary>
	/// Thresholds on the seconds remaining in timer, compared in Stars.
	/// </summary>
	public float maxStar;
	public float midStar;
	public float minStar;
	/// <summary>
	/// Which star row OnGUI draws after a win; each branch of Stars sets only one of them.
	/// </summary>
	bool starr_3;
	bool starr_2;
	bool starr_1;

	public Texture cam_Gesture;
	/// <summary>
	/// True only on the first run, when PlayerPrefs has no "tutorial" key; pressing the gesture
	/// button clears it.
	/// </summary>
	bool tutorial;

	//Steering wheel
	public Texture direksiyon;
	/// <summary>
	/// True from a touch that began on the wheel area until a touch on the left half ends; while it
	/// is false SteeringWheel eases direksiyonaci back toward zero.
	/// </summary>
	bool direksiyondami;
	/// <summary>
	/// Angle in degrees used to rotate the drawn wheel texture, clamped to ±360; Wheels divides it
	/// by 10, so full lock gives a 36 degree steer angle.
	/// </summary>
	double direksiyonaci;
	/// <summary>
	/// Angle captured when a drag starts or enters a new quadrant; the new angle is this value plus
	/// the offset from ilkdokunmax/ilkdokunmay.
	/// </summary>
	double deger;
	double ilkdokunmax;
	double ilkdokunmay;
	double dokunmax;
	double dokunmay;
	/// <summary>
	/// Mark which quadrant of the wheel area the drag was last in; entering another quadrant clears
	/// the others and re-captures the start point, so the angle continues from its current value
	/// instead of jumping.
	/// </summary>
	bool ilkkeza;
	bool ilkkezb;
	bool ilkkezc;
	bool ilkkezd;
	
	/// <summary>
	/// One-shot latches so the interstitial and the rating prompt are each triggered at most once
	/// per scene load after parking.
	/// </summary>
	bool ad=true;
	bool prompt=true;

	//Touch buttons
	public Rect gazLoc = new Rect(Screen.width*6/7,Screen.height*3/4,Screen.width/7,Screen.height/4);
	public Rect vitesNELoc = new Rect(Screen.width*6/7,Screen.height/4,Screen.width/7,Screen.height/4);
	public Rect pauseLoc = new Rect(Screen.width - Screen.height/6,Screen.height/50,Screen.height/6,Screen.height/6);
	public Rect frenLoc = new Rect(Screen.width*9/14,Screen.height*3/4,Screen.width/6,Screen.height/4);
	public Rect strWheelLoc = new Rect(0,(Screen.height/2)+(Screen.height/50),(Screen.height/2)+(Screen.height/50),(Screen.height/2)+(Screen.height/50));

	public Texture vitesD;
	public Texture vitesR;
	public Texture vitesNE;
	public Texture gaz;
	public Texture fren;
	/// <summary>
	/// True for drive (vitesD shown), false for reverse (vitesR); toggled by tapping the gear
	/// button.
	/// </summary>
	bool vites=true;
	bool hizdugme;
	bool frendugme;

	//Pause System
	double hiz;
	bool isPaused;

	/// <summary>
	/// Seconds remaining, counted down by Timer; 12 unless set in the Inspector.
	/// </summary>
	public int CurrentLevel=1;
	public float timer=12;

	//Interstitial
	public static InterstitialAd interstitial;
	
	void Start () {
	 	// The same four handlers are removed in OnDestroy, so the UniRate singleton does not call
	 	// back into a destroyed car after a scene change.
	 	UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;
        UniRate.Instance.OnUserDeclinedToRate += OnUserDeclinedToRate;
        UniRate.Instance.OnUserWantReminderToRate += OnUserWantReminderToRate;
        UniRate.Instance.OnPromptedForRating += OnPromptedForRating;

		Tutorial();
		rigidbody.centerOfMass = new Vector3(0,0,0);
		// Win, pause and time-up screens set timeScale to 0, and the value persists across scene
		// loads, so each level start restores normal time.
		Time.timeScale = 1;

		// The gear button starts on the drive texture to match vites being true.
		vitesNE = vitesD;
		starr_1 = false; starr_2 = false; starr_3 = false;

		Menu.bannerView.Hide();

		AdMobInterstitial();
	}

	void AdMobInterstitial()
	{
		if (interstitial != null)
			interstitial.Destroy();
		interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
		AdRequest request=new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	void Tutorial(){
		// The first launch stores the key, so every later load skips the tutorial overlay.
		if(!PlayerPrefs.HasKey("tutorial")){
			PlayerPrefs.SetInt("tutorial",1);
			tutorial=true;
			}
		else{
			tutorial=false;
			}
	}
	void OnDestroy()
	{
		UniRate.Instance.OnUserAttemptToRate -= OnUserAttemptToRate;
        UniRate.Instance.OnUserDeclinedToRate -= OnUserDeclinedToRate;
        UniRate.Instance.OnUserWantReminderToRate -= OnUserWantReminderToRate;
        UniRate.Instance.OnPromptedForRating -= OnPromptedForRating;
	}

	private void OnUserAttemptToRate()
	{
		Analytics.gua.sendEventHit("Button", "UserAttemptToRate");
	}
	
	private void OnUserDeclinedToRate()
	{
		Analytics.gua.sendEventHit("Button", "UserDeclinedToRate");
	}
	
	private void OnUserWantReminderToRate()
	{
		Analytics.gua.sendEventHit("Button", "UserWantReminderToRate");
	}
	
	private void OnPromptedForRating()
	{
		Analytics.gua.sendEventHit("Popup", "PromptedForRating");
	}


	/// <summary>
	/// Update still runs while timeScale is 0, but Time.deltaTime is then 0, so Timer and the wheel
	/// spin stop. Wheels reads direksiyonaci before SteeringWheel updates it, so the wheels follow
	/// the graphic one frame later.
	/// </summary>
	void Update () {
		Wheels();
		SteeringWheel();
		GasBreakGear();
		Suspension();
		Timer();
		InterstitialAdShow();
	}
	void InterstitialAdShow(){
		// ad is cleared even when no ad has loaded yet, so showing is tried only once per parking.
		if(isParked && ad){
			if (interstitial.IsLoaded()) {
				interstitial.Show();
				}
			ad=false;
		}
	}
	void PromptRate(){
		if(isParked && prompt)
		{
		UniRate.Instance.ShouldPromptForRating();
		prompt=false;
		}
	}
	/// <summary>
	/// Axis-driven driving: torque follows the Vertical axis inside the speed bounds, and steering
	/// narrows with speed, e.g. velocity 25 gives factor 0.5, Lerp(30, 3, 0.5) = 16.5 degrees at
	/// full Horizontal input.
	/// </summary>
	void Engine (){
		curretSpeed = 2*Mathf.PI*wheelRL.radius * wheelRL.rpm * 60 / 1000;
		curretSpeed = Mathf.Round(curretSpeed);
		if(curretSpeed < topSpeed && curretSpeed > -maxReverseSpeed)
		{
			wheelRR.motorTorque =  maxTorque*Input.GetAxis("Vertical");
			wheelRL.motorTorque =  maxTorque*Input.GetAxis("Vertical");
			wheelFR.motorTorque =  maxTorque*Input.GetAxis("Vertical");
			wheelFL.motorTorque =  maxTorque*Input.GetAxis("Vertical");
		}
		else
		{
			// Only the rear wheels are zeroed here; the front wheels keep whatever torque they
			// last had.
			wheelRR.motorTorque = 0;
			wheelRL.motorTorque = 0;
		}
		
		if(!Input.GetButton("Vertical"))
		{
			wheelRR.brakeTorque = decelarationSpeed;
			wheelRL.brakeTorque = decelarationSpeed;
			wheelFR.brakeTorque = decelarationSpeed;
			wheelFL.brakeTorque = decelarationSpeed;
		}
		else
		{
			wheelRR.brakeTorque = 0;
			wheelRL.brakeTorque = 0;
			wheelFR.brakeTorque = 0;
			wheelFL.brakeTorque = 0;
		}
		float speedFactor = rigidbody.velocity.magnitude / lowestSteerAtSpeed;				
		float CurrentSteerAngle =Mathf.Lerp(lowspeedsteerangle,highspeedsteerangle ,speedFactor);		
		CurrentSteerAngle *= Input.GetAxis("Horizontal");		
		wheelFR.steerAngle = CurrentSteerAngle;
		wheelFL.steerAngle = CurrentSteerAngle;
	}
	void Wheels()
	{
		// Steer angle is a tenth of the wheel-graphic angle, e.g. 150 gives 15 degrees.
		wheelFR.steerAngle = (float)(direksiyonaci/10);
		wheelFL.steerAngle = (float)(direksiyonaci/10);
		// Degrees to spin this frame: rpm / 60 × 360 × deltaTime, e.g. 120 rpm at 0.02 s gives
		// 14.4 degrees.
		wheelFLtrans.Rotate(wheelFL.rpm/60*360*Time.deltaTime,0,0);
		wheelFRtrans.Rotate(wheelFR.rpm/60*360*Time.deltaTime,0,0);
		wheelRLtrans.Rotate(wheelRL.rpm/60*360*Time.deltaTime,0,0);
		wheelRRtrans.Rotate(wheelRR.rpm/60*360*Time.deltaTime,0,0);
		
		// Yaw becomes the collider's steer angle minus the z Euler angle, while x keeps the spin
		// just applied by Rotate.
		wheelFLtrans.localEulerAngles = new Vector3(wheelFLtrans.localEulerAngles.x,(wheelFL.steerAngle - wheelFLtrans.localEulerAngles.z),wheelFLtrans.localEulerAngles.z);
		wheelFRtrans.localEulerAngles = new Vector3(wheelFRtrans.localEulerAngles.x,(wheelFR.steerAngle - wheelFRtrans.localEulerAngles.z),wheelFRtrans.localEulerAngles.z);
		
	}
	/// <summary>
	/// For each wheel, a ray is cast down from the collider up to radius plus suspension travel; on
	/// a hit the mesh centre sits one radius above the hit point, otherwise the wheel hangs at full
	/// suspension extension.
	/// </summary>
	void Suspension (){
		RaycastHit wheelHit;
		
		Vector3 wheelpos;
		
		if(Physics.Raycast(wheelFL.transform.position,-wheelFL.transform.up,out wheelHit,(wheelFL.radius + wheelFL.suspensionDistance)))
		{
			wheelpos = wheelHit.point + (wheelFL.transform.up * wheelFL.radius);
		}
		else
		{
			wheelpos =wheelFL.transform.position - (wheelFL.transform.up * wheelFL.suspensionDistance);
		}
		
		wheelFLtrans.position = wheelpos;
		
		
		
		if(Physics.Raycast(wheelFR.transform.position,-wheelFR.transform.up,out wheelHit,(wheelFR.radius + wheelFR.suspensionDistance)))
		{
			wheelpos = wheelHit.point + (wheelFR.transform.up * wheelFR.radius);
		}
		else
		{
			wheelpos =wheelFR.transform.position - (wheelFR.transform.up * wheelFR.suspensionDistance);
		}
		
		wheelFRtrans.position = wheelpos;
		
		
		if(Physics.Raycast(wheelRL.transform.position,-wheelRL.transform.up,out wheelHit,(wheelRL.radius + wheelRL.suspensionDistance)))
		{
			wheelpos = wheelHit.point + (wheelRL.transform.up * wheelRL.radius);
		}
		else
		{
			wheelpos =wheelRL.transform.position - (wheelRL.transform.up * wheelRL.suspensionDistance);
		}
		
		wheelRLtrans.position = wheelpos;
		
		
		if(Physics.Raycast(wheelRR.transform.position,-wheelRR.transform.up,out wheelHit,(wheelRR.radius + wheelRR.suspensionDistance)))
		{
			wheelpos = wheelHit.point + (wheelRR.transform.up * wheelRR.radius);
		}
		else
		{
			wheelpos =wheelRR.transform.position - (wheelRR.transform.up * wheelRR.suspensionDistance);
		}
		
		wheelRRtrans.position = wheelpos;
		
	}
	/// <summary>
	/// Picks the gear as the first threshold above curretSpeed and sets pitch from 1 to 2 across
	/// that gear, e.g. gearRatio {20, 40, 60} at speed 30 gives gear 2 and pitch (30 − 20) / (40 −
	/// 20) + 1 = 1.5.
	/// </summary>
	void EngineSound (){
		int i = 0;		
		
		for( i= 0; i < gearRatio.Length; i++)
		{
			if (gearRatio[i] > curretSpeed)
			{
				gear = i + 1;
				break;
			}
		}
		float prevgearMaxSpeed = 0;
		float currgearMaxSpeed = 0;

		if (i == 0)
		{
			prevgearMaxSpeed = 0;
			currgearMaxSpeed = gearRatio[i];
		}
		else
		{
			prevgearMaxSpeed = gearRatio[i - 1];
			currgearMaxSpeed = gearRatio[i];
		}
		
		float currentPitch =(curretSpeed - prevgearMaxSpeed) / (currgearMaxSpeed - prevgearMaxSpeed) + 1;
		
		audio.pitch = currentPitch;
	}
	
	
	
	/// <summary>
	/// Each screen is drawn by its own if, so overlays stack in this order. GUI rectangles use a
	/// top-left origin while touches use bottom-left, so a GUI rect at Screen.height*3/4 from the
	/// top matches the touch band y &lt; Screen.height/4.
	/// </summary>
	void OnGUI(){
		
		if(tutorial){
			GUI.skin=tutorialSkin;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height)," ");
			if(GUI.Button(new Rect((Screen.height*3)/5,Screen.width/8,Screen.height/2, Screen.height/2),cam_Gesture)){
			tutorial=false;
			}
		}
		else{
			GUI.skin=mySkin;}

		// This block runs on every OnGUI pass while all four checkpoints overlap; timeScale 0
		// freezes physics, so the car cannot leave the triggers afterwards.
		if(isC1OK && isC2OK && isC3OK && isC4OK){
			MadLevelManager.MadLevelProfile.SetCompleted(Application.loadedLevelName, true);
			isParked=true;
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),tick);
			Time.timeScale=0;

			Stars();
			if(GUI.Button(new Rect(Screen.width*11/32,Screen.height*30/40,Screen.width/7,Screen.height/5),restart)){
				Application.LoadLevel(Application.loadedLevelName);
			}
			if(GUI.Button(new Rect(Screen.width*17/32,Screen.height*30/40,Screen.width/7,Screen.height/5),next)){
				// Loads the next level if there is one, otherwise the "Game Finished" scene.
				if(MadLevelManager.MadLevel.HasNext(MadLevelManager.MadLevel.Type.Level))
				{
					MadLevelManager.MadLevel.LoadNext(MadLevelManager.MadLevel.Type.Level);
				} 
				else
				{
					MadLevelManager.MadLevel.LoadLevelByName("Game Finished");
				}
			}

			//Stars after win
			if(starr_1){
				GUI.Button(new Rect(Screen.width*2/7,Screen.height*7/14,Screen.width/7,Screen.height/5),myStar);
				GUI.Button(new Rect(Screen.width*3/7,Screen.height*7/14,Screen.width/7,Screen.height/5),blankStar);
				GUI.Button(new Rect(Screen.width*4/7,Screen.height*7/14,Screen.width/7,Screen.height/5),blankStar);
			}else if(starr_2){
				GUI.Button(new Rect(Screen.width*2/7,Screen.height*7/14,Screen.width/7,Screen.height/5),myStar);
				GUI.Button(new Rect(Screen.width*3/7,Screen.height*7/14,Screen.width/7,Screen.height/5),myStar);
				GUI.Button(new Rect(Screen.width*4/7,Screen.height*7/14,Screen.width/7,Screen.height/5),blankStar);
			}else if(starr_3){
				GUI.Button(new Rect(Screen.width*2/7,Screen.height*7/14,Screen.width/7,Screen.height/5),myStar);
				GUI.Button(new Rect(Screen.width*3/7,Screen.height*7/14,Screen.width/7,Screen.height/5),myStar);
				GUI.Button(new Rect(Screen.width*4/7,Screen.height*7/14,Screen.width/7,Screen.height/5),myStar);
			}

		}
		// The buttons' return values are ignored; driving input comes from raw touches in
		// GasBreakGear, so these only show where to press.
		if(!isC1OK || !isC2OK || !isC3OK || !isC4OK){
			if(!isPaused && !isTimeOver && !isCrashed){
				GUI.Button(new Rect(Screen.width*6/7,Screen.height*3/4,Screen.width/7,Screen.height/4),gaz);
				GUI.Button(new Rect(Screen.width*6/7,Screen.height/4,Screen.width/7,Screen.height/4),vitesNE);
				GUI.Button(new Rect(Screen.width*9/14,Screen.height*3/4,Screen.width/7,Screen.height/4),fren);
			}
		}

		// While paused, the interstitial is shown on every OnGUI pass in which it reports loaded.
		if(isPaused){
			
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),string.Empty);
			
			if(GUI.Button(new Rect(Screen.width*11/32,Screen.height*13/40,Screen.width/7,Screen.height/5),restart)){
				Application.LoadLevel(Application.loadedLevelName);	
			}
			if(GUI.Button(new Rect(Screen.width*17/32,Screen.height*13/40,Screen.width/7,Screen.height/5),levels)){
				Application.LoadLevel("Level Select Scene");	
				if(interstitial.IsLoaded())
				{
				interstitial.Show();
				}
			}
			//Interstitial Ad
			if(interstitial.IsLoaded())
			{
			interstitial.Show();
			}
		}
		if(!isC1OK || !isC2OK || !isC3OK || !isC4OK){
			// The same button pauses and resumes by flipping isPaused and timeScale together.
			if(GUI.Button(new Rect(Screen.width - Screen.height/6,Screen.height/50,Screen.height/6,Screen.height/6),pause)){
				if(!isPaused){
					Time.timeScale=0;
					isPaused=true;
				}else if(isPaused){
					Time.timeScale=1;
					isPaused=false;
				}
			}
		}
		if(isTimeOver){
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),timeIsUp);
			if(GUI.Button(new Rect(Screen.width*11/32,Screen.height*13/40,Screen.width/7,Screen.height/5),restart)){
				isTimeOver=false;
				Time.timeScale=1;
				Application.LoadLevel(Application.loadedLevelName);	
			}
			if(GUI.Button(new Rect(Screen.width*17/32,Screen.height*13/40,Screen.width/7,Screen.height/5),levels)){
				Application.LoadLevel("Level Select Scene");	
				if(interstitial.IsLoaded())
				{
				interstitial.Show();
				}
			}
		}

		if(isCrashed){
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),crash);
			if(GUI.Button(new Rect(Screen.width*11/32,Screen.height*13/40,Screen.width/7,Screen.height/5),restart)){
				isTimeOver=false;
				Time.timeScale=1;
				Application.LoadLevel(Application.loadedLevelName);	
			}
			if(GUI.Button(new Rect(Screen.width*17/32,Screen.height*13/40,Screen.width/7,Screen.height/5),levels)){
				Application.LoadLevel("Level Select Scene");	
				if(interstitial.IsLoaded())
				{
				interstitial.Show();
				}
			}
		}

		if(!isC1OK || !isC2OK || !isC3OK || !isC4OK){
			if(!isPaused && !isTimeOver && !isCrashed){
				// Rotates everything drawn after it around the centre of the wheel square, so the
				// wheel texture must be the last thing drawn.
				GUIUtility.RotateAroundPivot( (float)direksiyonaci,new Vector2(Screen.height/4, Screen.height-(Screen.height/4)));
				GUI.DrawTexture(new Rect(0,Screen.height/2,Screen.height/2,Screen.height/2),direksiyon, ScaleMode.StretchToFill, true);
			}
		}
	}

	/// <summary>
	/// Sets the same motor torque on all four wheels.
	/// </summary>
	void setTorques(float torqueCoef)
	{
		wheelRR.motorTorque = maxTorque*torqueCoef;
		wheelRL.motorTorque = maxTorque*torqueCoef;
		wheelFR.motorTorque = maxTorque*torqueCoef;
		wheelFL.motorTorque = maxTorque*torqueCoef;
	}
	/// <summary>
	/// Sets the same brake torque on all four wheels.
	/// </summary>
	void setbrakeTorques(float torqueCoef)
	{
		wheelRR.brakeTorque = maxTorque*torqueCoef;
		wheelRL.brakeTorque = maxTorque*torqueCoef;
		wheelFR.brakeTorque = maxTorque*torqueCoef;
		wheelFL.brakeTorque = maxTorque*torqueCoef;
	}

	/// <summary>
	/// Alternative touch layout in the right-most sixth: gas in the touch band Screen.height/6 to
	/// Screen.height/3, reverse in the bottom sixth, with the stop lights on while reversing. Only
	/// Stationary and Ended touches are read.
	/// </summary>
	void TouchButtons(){
		//Wheels
		curretSpeed = 2*Mathf.PI*wheelRL.radius * wheelRL.rpm * 60 / 1000;
		curretSpeed = Mathf.Round(curretSpeed);
		wheelFLtrans.localEulerAngles = new Vector3(wheelFLtrans.localEulerAngles.x,(wheelFL.steerAngle - wheelFLtrans.localEulerAngles.z),wheelFLtrans.localEulerAngles.z);
		wheelFRtrans.localEulerAngles = new Vector3(wheelFRtrans.localEulerAngles.x,(wheelFR.steerAngle - wheelFRtrans.localEulerAngles.z),wheelFRtrans.localEulerAngles.z);

		//Touches
		foreach(Touch t in Input.touches){
			if(t.phase == TouchPhase.Stationary){
				//Gas
				if(t.position.x>Screen.width/6*5){
					
					if(t.position.y>Screen.height/6 && t.position.y<Screen.height/3){
						if(curretSpeed < topSpeed && curretSpeed > -maxReverseSpeed){
				setTorques(2f);
						}else{
							setTorques(0f);
						}
					}
					if(t.position.y>0 && t.position.y<Screen.height/6){
						if(curretSpeed < topSpeed && curretSpeed > -maxReverseSpeed){
							setTorques(-2f);
							rightStop.renderer.enabled=true;
							leftStop.renderer.enabled=true;
						}else{
						setTorques(0f);
						}
					}
				}
		
			}else if(t.phase == TouchPhase.Ended){
				if(t.position.x>Screen.width/6*5){
					if(t.position.y>Screen.height/6 && t.position.y<Screen.height/3){
						setTorques(0f);
					}
					if(t.position.y>0 && t.position.y<Screen.height/6){
						setTorques(0f);
						rightStop.renderer.enabled=false;
						leftStop.renderer.enabled=false;
					}
				}
			}
		}
	}
	void SteeringWheel(){
		//Direksiyon
		if (!direksiyondami) {
			if (direksiyonaci < -3) {
				direksiyonaci += 4;
			} else if (direksiyonaci > 3) {
				direksiyonaci -= 4;
			}
		}

			if (Input.touchCount>0) {
				for (int i = 0; i < Input.touchCount; i++) {
					Touch t = Input.touches [i];

			if (t.position.x < Screen.width/2) {
						if (t.phase == TouchPhase.Began) {
							// Only a touch that begins inside the bottom-left square of side
							// Screen.height/2, where OnGUI draws the wheel, grabs the wheel.
							if (t.position.x > 0 && t.position.y < Screen.height / 2 && t.position.x < Screen.height / 2 && t.position.y > 0) {
								ilkdokunmax = t.position.x;
								ilkdokunmay = t.position.y;
								direksiyondami = true;
								deger = direksiyonaci;
							}
						}
						if (t.phase == TouchPhase.Moved) {
							// The wheel square is split into four quadrants around
							// (Screen.height/4, Screen.height/4), and each quadrant flips the
							// signs of the x and y contributions. On a 720-pixel-high screen, a
							// 36-pixel drag right here adds 36 / 720 × 360 = 18 degrees.
							if (t.position.x > 0 && t.position.y < Screen.height / 2 && t.position.x < Screen.height / 4 && t.position.y > Screen.height / 4) {
								if (ilkkeza == false) {
									ilkkezb = false;
									ilkkezc = false;
									ilkkezd = false;
									ilkdokunmax = t.position.x;
									ilkdokunmay = t.position.y;
									ilkkeza = true;
									deger = direksiyonaci;
								}
								dokunmax = t.position.x;
								dokunmay = t.position.y;
								direksiyonaci = ((dokunmax - ilkdokunmax) / Screen.height) * 360 + ((dokunmay - ilkdokunmay) / Screen.height) * 360 + deger;
								// Clamped to ±360, matching the full lock that Wheels turns into
								// ±36 degrees.
								if (direksiyonaci > 360) {
									direksiyonaci = 360;
								} else if (direksiyonaci < -360) {
									direksiyonaci = -360;
								}
							} else if (t.position.x > Screen.height / 4 && t.position.y < Screen.height / 2 && t.position.x < Screen.height / 2 && t.position.y > Screen.height / 4) {
								if (ilkkezb == false) {
									ilkkeza = false;
									ilkkezc = false;
									ilkkezd = false;
									ilkdokunmax = t.position.x;
									ilkdokunmay = t.position.y;
									ilkkezb = true;
									deger = direksiyonaci;
								}
								dokunmax = t.position.x;
								dokunmay = t.position.y;
								direksiyonaci = ((dokunmax - ilkdokunmax) / Screen.height) * 360 + ((dokunmay - ilkdokunmay) / Screen.height) * -360 + deger;
								if (direksiyonaci > 360) {
									direksiyonaci = 360;
								} else if (direksiyonaci < -360) {
									direksiyonaci = -360;
								}
							} else if (t.position.x > 0 && t.position.y < Screen.height / 4 && t.position.x < Screen.height / 4 && t.position.y > 0) {
								if (ilkkezc == false) {
									ilkkeza = false;
									ilkkezb = false;
									ilkkezd = false;
									ilkdokunmax = t.position.x;
									ilkdokunmay = t.position.y;
									ilkkezc = true;
									deger = direksiyonaci;
								}
								dokunmax = t.position.x;
								dokunmay = t.position.y;
								direksiyonaci = ((dokunmax - ilkdokunmax) / Screen.height) * -360 + ((dokunmay - ilkdokunmay) / Screen.height) * 360 + deger;
								if (direksiyonaci > 360) {
									direksiyonaci = 360;
								} else if (direksiyonaci < -360) {
									direksiyonaci = -360;
								}
							} else if (t.position.x > Screen.height / 4 && t.position.y < Screen.height / 4 && t.position.x < Screen.height / 2 && t.position.y > 0) {
								if (ilkkezd == false) {
									ilkkeza = false;
									ilkkezb = false;
									ilkkezc = false;
									ilkdokunmax = t.position.x;
									ilkdokunmay = t.position.y;
									ilkkezd = true;
									deger = direksiyonaci;
								}
								dokunmax = t.position.x;
								dokunmay = t.position.y;
								direksiyonaci = ((dokunmax - ilkdokunmax) / Screen.height) * -360 + ((dokunmay - ilkdokunmay) / Screen.height) * -360 + deger;
								if (direksiyonaci > 360) {
									direksiyonaci = 360;
								} else if (direksiyonaci < -360) {
									direksiyonaci = -360;
								}
							} else {
								// Leaving the square clears all quadrant latches, so coming back
								// re-captures the start point from the current angle.
								ilkkeza = false;
								ilkkezb = false;
								ilkkezc = false;
								ilkkezd = false;
							}
						}
						if (t.phase == TouchPhase.Ended) {
							direksiyondami = false;
						}
					}

				}
			}
	}
	/// <summary>
	/// Speed is recomputed first because the torque bands below depend on it. A tap on the gear
	/// button toggles drive and reverse; held touches in the bottom quarter drive the gas or brake
	/// column. Only Stationary touches apply torque, so a finger that moved this frame is ignored.
	/// </summary>
	void GasBreakGear(){
		curretSpeed = 2*Mathf.PI*wheelRL.radius * wheelRL.rpm * 60 / 1000;
		curretSpeed = Mathf.Round(curretSpeed);
		foreach (Touch t in Input.touches) {
			if (t.phase==TouchPhase.Began) {
				if (t.position.x > Screen.width*6/7 && t.position.x < Screen.width) {
					if (t.position.y > Screen.height/2 && t.position.y < Screen.height*3/4) {
						if (vites == false) {
							vites = true;
							vitesNE = vitesD;
						} else {
							vites = false;
							vitesNE = vitesR;
						}
					}
				}
			}

			if (t.phase==TouchPhase.Stationary) {
				if (t.position.y < Screen.height/4) {
					if (vites == true) {
						if (t.position.x > Screen.width*6/7) {
							// In drive, torque 12 is applied up to two below topSpeed; in reverse
							// the coefficient is −1.5, giving −9.
							if (curretSpeed < topSpeed - 2 && curretSpeed > -maxReverseSpeed - 2) {
								setTorques (2f);
							} else {
								setTorques (0f);
							}
						}
					}
					if (vites == false) {
						if (t.position.x > Screen.width*6/7) {
							if (curretSpeed < topSpeed && curretSpeed > -maxReverseSpeed) {
								setTorques (-1.5f);
							} else {
								setTorques (0f);
							}
						}
					}
					// In drive, braking while moving forward uses 24; standing still, rolling
					// backward or being outside the bounds uses 6.
					if (vites == true) {
						if (t.position.x > Screen.width*9/14 && t.position.x < Screen.width*11/14) {
							if (curretSpeed < (topSpeed) || curretSpeed == (topSpeed)) {
								if (curretSpeed > (-maxReverseSpeed) || curretSpeed == (-maxReverseSpeed)) {
									if (curretSpeed != 0f && curretSpeed > 0f) {
										setbrakeTorques (4f);
									} else {
										setbrakeTorques (1f);
									}
								} else {
									setbrakeTorques (1f);
								}
							} else {
								setbrakeTorques (1f);
							}
						}
					}
					if (vites == false) {
						if (t.position.x > Screen.width*9/14 && t.position.x < Screen.width*11/14) {
							// && binds tighter than ||, so this is (speed < 0 && speed >
							// −maxReverseSpeed) || speed == −maxReverseSpeed. Both listed ranges
							// brake with 15, and speed 0 falls to the last branch with 6.
							if (curretSpeed < 0f && curretSpeed > (-maxReverseSpeed) || curretSpeed == (-maxReverseSpeed)) {
								setbrakeTorques (2.5f);
							} else if (curretSpeed > 0f && curretSpeed < (topSpeed) || curretSpeed == (topSpeed)) {
								setbrakeTorques (2.5f);
							} else {
								setbrakeTorques (1f);
							}
						}
					}
					// A held gas touch starts the countdown.
					if (t.position.x > Screen.width*6/7) {
						isTimerStart = true;
					}
				}
				
			}else if(t.phase==TouchPhase.Ended){
				// Releasing the gas column clears motor torque; releasing the brake column clears
				// brake torque and turns off the stop lights.
				if (t.position.y < Screen.height*3/4) {
					if (t.position.x > Screen.width*6/7) {
						setTorques (0f);
					} else if (t.position.x > Screen.width*9/14 && t.position.x < Screen.width*11/14) {
						rightStop.renderer.enabled = false;
						leftStop.renderer.enabled = false;
						setbrakeTorques (0f);
					}
				}
				
			}
		}
	}
	void Timer(){
		// Runs only after the first gas touch and stops once parked.
		if(!isParked && isTimerStart)
		{
			timer-=Time.deltaTime;
			if(timer<0)
			{
				// Clamping assigns exactly 0, which lets the exact timer == 0 check below fire.
				timer=0;
			}
			// e.g. timer 65.4 gives seconds 5.4 and minutes 1.09, displayed as "1:05".
			seconds=timer%60;
			minutes=(timer/60);
			if(seconds<10f){
				timerText.text=Mathf.Floor(minutes) +":0"+Mathf.Floor(seconds);
				}else{
			timerText.text=Mathf.Floor(minutes) +":"+Mathf.Floor(seconds);
				}
			if(timer==0)
			{
				isTimeOver=true;
				Time.timeScale=0;
			}
		}
	}
	void Stars(){
		// Compares the seconds left, e.g. with maxStar 12, midStar 8 and minStar 4: timer 9 gives
		// three stars, 5 gives two, 2 gives one. Any other value falls to the last branch with one
		// star. Each tier also saves the lower star keys for the level.
		if(midStar<=timer && timer<maxStar){
			MadLevelManager.MadLevelProfile.SetLevelBoolean(Application.loadedLevelName, "star_3", true);
			MadLevelManager.MadLevelProfile.SetLevelBoolean(Application.loadedLevelName, "star_2", true);
			MadLevelManager.MadLevelProfile.SetLevelBoolean(Application.loadedLevelName, "star_1", true);
			starr_3=true;
		}
		else if(minStar<timer && timer<=midStar){
			MadLevelManager.MadLevelProfile.SetLevelBoolean(Application.loadedLevelName, "star_2", true);
			MadLevelManager.MadLevelProfile.SetLevelBoolean(Application.loadedLevelName, "star_1", true);
			starr_2=true;
		}
		else if(0<timer && timer<=minStar){
			MadLevelManager.MadLevelProfile.SetLevelBoolean(Application.loadedLevelName, "star_1", true);
			starr_1=true;
		}
		else
		{
			MadLevelManager.MadLevelProfile.SetLevelBoolean(Application.loadedLevelName, "star_1", true);
			starr_1=true;
		}
	}

	void OnTriggerEnter(Collider col){
		
		// A "Hold" trigger reloads the scene at once. Any Untagged trigger counts as a crash.
		if (col.gameObject.tag == ("Hold")) {
			Application.LoadLevel(Application.loadedLevelName);
		}
		if (col.gameObject.tag == "c1") {
			isC1OK=true;
		}
		if (col.gameObject.tag == "c2") {
			isC2OK=true;
		}
		if (col.gameObject.tag == "c3") {
			isC3OK=true;
		}
		if (col.gameObject.tag == "c4") {
			isC4OK=true;
		}
		if(col.gameObject.tag=="Untagged"){
			isCrashed=true;
		}
	}
	void OnTriggerExit(Collider col){
		
		// Clearing on exit means all four checkpoints must overlap the car at the same moment to
		// count as parked.
		if (col.gameObject.tag == "c1") {
			isC1OK=false;
		}
		if (col.gameObject.tag == "c2") {
			isC2OK=false;
		}
		if (col.gameObject.tag == "c3") {
			isC3OK=false;
		}
		if (col.gameObject.tag == "c4") {
			isC4OK=false;
		}
	}
	
	
	void OnApplicationPause()
	{   PlayerPrefs.SetInt("AtTheBegin",1);
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("AtTheBegin",1);}
	void OnApplicationPause(bool pause)
	{ if(!pause)
	  { PlayerPrefs.SetInt("AtTheBegin",0);}}
}
