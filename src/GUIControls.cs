/*
 * Runs the in-game HUD for a driving level. Each frame it copies three static camera flags onto
 * the back, front and far cameras, tests every newly begun touch against the on-screen GUITexture
 * buttons, and shows the won or game-over menu once CharacterPickUp reports an outcome. Pause,
 * options and end-of-level state live in public static bools that other scripts can read and that
 * keep their values across scene loads, so Start resets them for each level. Pausing relies on
 * Time.timeScale and AudioListener.pause, and button handlers mostly set flags that the camera
 * sync and menu blocks then act on.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIControls : MonoBehaviour
{
    /// <summary>
    /// Static, so the chosen view outlasts scene loads; it starts true, which makes the back camera
    /// the default.
    /// </summary>
    public static bool usingBackCam = true;

    public Transform Vehicle;
    public GameObject BackCamera;
    public GameObject FrontCamera;
    public GameObject FarFrontCamera;
    public GameObject PauseGameObject;
    public GameObject Options;
    public GameObject SpeedOMeter;
    public GameObject YouWonMenu;
    public GameObject GameOverMenu;
    public GameObject Canvas;
    public GUITexture PauseButton;
    public GUITexture ResetPos;
    public GUITexture ChangeCam;
    public GUITexture OptionsButton;
    public GUITexture ResumeButton;
    public GUITexture MoreCarsButton;
    public GUITexture MainMenuButton;
    public GUITexture Offroad;
    public GUITexture MonsterTruck;
    public GUITexture DriftRacingTurbo;
    public GUITexture ViewAllGames;
    public GameObject MoreCarsGO;
    public GameObject OffroadGO;
    public GameObject MonsterTruckGO;
    public GameObject DriftRacingTurboGO;
    public GameObject ViewAllGamesGO;
    /// <summary>
    /// Controls the more-cars panel: the touch loop shows or hides the panel objects from this
    /// flag, and the game links only answer taps while it is true.
    /// </summary>
    public static bool MoreCarsOn;
    public static bool MoreCarsButtonOn;
    public GameObject ResumeGO;
    public GameObject MainMenuGo;
    public GameObject MoreCarsGameGO;
    public GUITexture OptionsWheel;
    public GUITexture OptionsTouch;
    public GUITexture OptionsBack;
    public GUITexture OptionsMoreCarsAndGames;
    public GUITexture WonContinue;
    public GUITexture WonRestart;
    public GUITexture WonQuit;
    public GUITexture LostRestart;
    public GUITexture LostQuit;
    /// <summary>
    /// Shared pause, options, outcome and control-mode state. Being static, these keep their values
    /// when a new scene loads, so any that a level depends on must be reset in Start.
    /// </summary>
    public static bool GamePaused;
    public static bool PausePositionMoved;
    public static bool OptionsOpen;
    public static bool PlayerLost;
    public static bool PlayerWon;
    public static bool usingFrontCam;
    public static bool usingFarCamera;
    public static bool GameRestarted;
    public static bool UsingWheelControls;
    public static bool UsingTouchControls;
    public static bool ResumeWheelControls;
    /// <summary>
    /// Of these two, only usingCameraOne is read here; while it is true, the back camera's
    /// CarCamera is switched off once the level ends.
    /// </summary>
    public bool usingCameraOne;
    public bool usingCameraTwo;
    /// <summary>
    /// Turns on the timed interstitials in Update; while false, AdsTimer stays at zero.
    /// </summary>
    public bool FreeRoam;
    /// <summary>
    /// Seconds of scaled play time, counted only while FreeRoam is true; time spent with timeScale
    /// at 0 adds nothing because Time.deltaTime is then 0.
    /// </summary>
    public float AdsTimer;

    void Start ()
	{
		// Restores normal time in case the previous scene was left paused or in options, both of
		// which set timeScale to 0.
		Time.timeScale = 1;
		// Only the back camera and its AudioListener start enabled, which matches the flags set
		// just below; Update re-applies the flags every frame anyway.
		BackCamera.gameObject.GetComponent<Camera> ().enabled = true;
		FrontCamera.gameObject.GetComponent<Camera> ().enabled = false;
		FarFrontCamera.gameObject.GetComponent<Camera> ().enabled = false;
		BackCamera.gameObject.GetComponent<AudioListener> ().enabled = true;
		FrontCamera.gameObject.GetComponent<AudioListener> ().enabled = false;
		FarFrontCamera.gameObject.GetComponent<AudioListener> ().enabled = false;
		usingBackCam = true;
		usingFrontCam = false;
		usingFarCamera = false;
		Options.SetActive (false);
		Canvas.SetActive (true);
		MoreCarsGO.SetActive(false);
		MoreCarsOn = false;
		MoreCarsGameGO.SetActive(false);
        MoreCarsButtonOn = false;
		UsingTouchControls = true;
		ResumeWheelControls = false;
		Application.targetFrameRate = 60;
		SpeedOMeter.SetActive(true);
		PlayerWon = false;
		// Clears the outcome flags from the previous run; otherwise the won or game-over block in
		// Update would fire on the first frame.
		CharacterPickUp.GameOver = false;
		CharacterPickUp.GameWon = false;
		// Re-enables the car, which the won and game-over blocks switch off.
		Vehicle.GetComponent<CarControllerV2> ().enabled = true;
		AdsTimer = 0;

	}
	
	void Update () 
	{
		if (FreeRoam) 
		{
			// Keeping the previous value lets each check detect the crossing itself. Example:
			// 49.98 plus a 0.033 s frame gives 50.013, so the 50 check fires; on the next frame
			// lastAdsTimer is already 50.013 and that check stays quiet. Past 500, no further ads
			// are requested.
			float lastAdsTimer = AdsTimer;
			AdsTimer += Time.deltaTime;

			// Each threshold asks for one ad, in the frame that crosses it.
			if (lastAdsTimer < 50 && AdsTimer >= 50) 
			{
				AdmobVNTIS_Interstitial._showInterstitialImmediately ();
			}
			if (lastAdsTimer < 120 && AdsTimer >= 120) 
			{
				AdmobVNTIS_Interstitial._showInterstitialImmediately ();
			}
			if (lastAdsTimer < 200 && AdsTimer >= 200) 
			{
				AdmobVNTIS_Interstitial._showInterstitialImmediately ();
			}

			if (lastAdsTimer < 300 && AdsTimer >= 300) 
			{
				AdmobVNTIS_Interstitial._showInterstitialImmediately ();
			}
			if (lastAdsTimer < 400 && AdsTimer >= 400) 
			{
				AdmobVNTIS_Interstitial._showInterstitialImmediately ();
			}
			if (lastAdsTimer < 500 && AdsTimer >= 500) 
			{
				AdmobVNTIS_Interstitial._showInterstitialImmediately ();
			}
		}

		// The flags are pushed onto the matching Camera and AudioListener every frame, so any
		// script can switch views by setting the statics alone.
		if (usingFrontCam) 
		{
			FrontCamera.gameObject.GetComponent<Camera> ().enabled = true;
			FrontCamera.gameObject.GetComponent<AudioListener> ().enabled = true;
		}
		if (!usingFrontCam) 
		{
			FrontCamera.gameObject.GetComponent<Camera> ().enabled = false;
			FrontCamera.gameObject.GetComponent<AudioListener> ().enabled = false;
		}
		if (usingBackCam) 
		{
			BackCamera.gameObject.GetComponent<Camera> ().enabled = true;
			BackCamera.gameObject.GetComponent<AudioListener> ().enabled = true;
		}
		if (!usingBackCam) 
		{
			BackCamera.gameObject.GetComponent<Camera> ().enabled = false;
			BackCamera.gameObject.GetComponent<AudioListener> ().enabled = false;
		}
		if (usingFarCamera) 
		{
			FarFrontCamera.gameObject.GetComponent<Camera> ().enabled = true;
			FarFrontCamera.gameObject.GetComponent<AudioListener> ().enabled = true;
		}
		if (!usingFarCamera)
		{
			FarFrontCamera.gameObject.GetComponent<Camera> ().enabled = false;
			FarFrontCamera.gameObject.GetComponent<AudioListener> ().enabled = false;
		}

		// Each touch is run through every handler in turn, and a flag set by an earlier handler is
		// already visible to later ones in the same iteration.
		int i = 0;
		while (i < Input.touchCount) 
		{
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				if (PauseButton.HitTest (Input.GetTouch (i).position) && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false) 
				{
					ResumeGO.SetActive(true);
					MainMenuGo.SetActive(true);
					MoreCarsGO.SetActive (true);
					MoreCarsOn = true;
					Canvas.SetActive(false);
					// The wheel control is switched off during the pause, and ResumeWheelControls
					// records that it was on so the resume handler can restore it.
					if (Vehicle.GetComponent<CarControllerV2>().steeringWheelControl == true) 
					{
						Vehicle.GetComponent<CarControllerV2>().steeringWheelControl = false;
						ResumeWheelControls = true;
					}
					else if (UsingTouchControls == true)
					{
						UsingTouchControls = true;
					}
					PauseButton.enabled = false;
					OptionsButton.enabled = false;
					ChangeCam.enabled = false;
					ResetPos.enabled = false;
					// timeScale 0 halts physics and scaled time, and AudioListener.pause mutes all
					// audio until resume.
					Time.timeScale = 0f;
					GamePaused = true;
					AudioListener.pause = true;
					GamePaused = true;
				}
			}
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				// This requires GamePaused, so the resume button does nothing unless the pause
				// handler ran first.
				if (ResumeButton.HitTest (Input.GetTouch (i).position) && GamePaused == true && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false) 
				{
					ResumeGO.SetActive(false);
					MainMenuGo.SetActive(false);
					Canvas.SetActive(true);
					if (ResumeWheelControls == true) 
					{
						Vehicle.GetComponent<CarControllerV2>().steeringWheelControl = true;
						ResumeWheelControls = false;
					}
					else if (UsingTouchControls == true)
					{
						UsingTouchControls = true;
					}
					MoreCarsGO.SetActive (false);
					MoreCarsOn = false;
					// Brings back the four HUD buttons that the pause handler disabled.
					PauseButton.enabled = true;
					OptionsButton.enabled = true;
					ChangeCam.enabled = true;
					ResetPos.enabled = true;
					AudioListener.pause = false;
					Time.timeScale = 1f;
					GamePaused = false; 
				}
			}
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				if (MainMenuButton.HitTest (Input.GetTouch (i).position) && GamePaused == true && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false) 
				{
					GamePaused = false;
					// GamePaused is cleared first because the static would otherwise still read
					// true in the next scene; AudioListener.pause is global, so it is cleared as
					// well.
					Application.LoadLevel ("StartScreen");
					AudioListener.pause = false;
				}
			}

			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				// timeScale must be exactly 1, which blocks the reset while paused or while
				// options are open, since both set it to 0.
				if (ResetPos.HitTest (Input.GetTouch (i).position) && Time.timeScale == 1f && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false) 
				{
					// Translate works in the vehicle's local space by default, so the lift is 3
					// units along its own up axis.
					Vehicle.transform.Translate(Vector3.up * 3f);  // y - up 
				}
			}

			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				if (ChangeCam.HitTest (Input.GetTouch (i).position) && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false && GamePaused == false) 
				{
					// Cycles back, then front, then far, then back again. The else-if chain makes
					// one tap move exactly one step, and if no flag were true the tap would change
					// nothing.
					if (usingBackCam) 
					{
						usingFrontCam = true;
						usingBackCam = false;
						usingFarCamera = false;
					} 
					else if (usingFrontCam) 
					{
						usingBackCam = false;
						usingFrontCam = false;
						usingFarCamera = true;
					} 
					else if (usingFarCamera) 
					{
						usingFarCamera = false;
						usingFrontCam = false;
						usingBackCam = true;
					}
				}
			}
			//Options
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				// Opening options freezes time and audio like pause does but leaves GamePaused
				// false, so the resume and main-menu handlers stay inactive while options are
				// open.
				if (OptionsButton.HitTest (Input.GetTouch (i).position) && GamePaused == false && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false) 
				{
					Options.SetActive (true);
					OptionsOpen = true;
					AudioListener.pause = true;
					Time.timeScale = 0f;
					OptionsOpen = true;
					SpeedOMeter.SetActive(false);
				}
			}
			//For Wheel
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				// The wheel and touch choices only swap the steering mode and keep time frozen;
				// the options panel stays open until Back is tapped.
				if (OptionsWheel.HitTest (Input.GetTouch (i).position) && OptionsOpen == true && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false) 
				{
					Vehicle.GetComponent<CarControllerV2> ().steeringWheelControl = true;
					UsingTouchControls = false;
					UsingWheelControls = true;
					Time.timeScale = 0f;
					AudioListener.pause = true;
				}
			}
			//For touch
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				if (OptionsTouch.HitTest (Input.GetTouch (i).position) && OptionsOpen == true && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false) 
				{
					Vehicle.GetComponent<CarControllerV2> ().steeringWheelControl = false;
					UsingTouchControls = true;
					UsingWheelControls = false;
					Time.timeScale = 0f;
					AudioListener.pause = true;
				}
			}
			//For more cars and games button
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				// Opens an external store page and shows the speedometer again while time stays
				// frozen.
				if (OptionsMoreCarsAndGames.HitTest (Input.GetTouch (i).position) && OptionsOpen == true && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false) 
				{
					Application.OpenURL ("https://play.google.com/store/apps/developer?id=TelreRa");
					Time.timeScale = 0f;
					SpeedOMeter.SetActive(true);
				}
			}
			//For back button
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				// Back is the only options handler that restores timeScale 1 and unpauses audio.
				if (OptionsBack.HitTest (Input.GetTouch (i).position) && OptionsOpen == true && CharacterPickUp.GameOver == false && CharacterPickUp.GameWon == false) 
				{
					AudioListener.pause = false;
					Options.SetActive (false);
					OptionsOpen = false;
					Time.timeScale = 1f;
					SpeedOMeter.SetActive(true);
				}
			}
			//MoreCarsAndGames
			if (MoreCarsOn == true)
			{
				MoreCarsGO.SetActive(true);
				OffroadGO.SetActive(true);
				MonsterTruckGO.SetActive(true);
				DriftRacingTurboGO.SetActive(true);
				ViewAllGamesGO.SetActive(true);
			}
			else if (MoreCarsOn == false)
			{
				MoreCarsGO.SetActive(false);
				OffroadGO.SetActive(false);
				MonsterTruckGO.SetActive(false);
				DriftRacingTurboGO.SetActive(false);
				ViewAllGamesGO.SetActive(false);
			}
			// Each game button opens its store listing; these checks ignore the outcome flags and
			// depend only on the panel being on.
			if (MoreCarsOn == true)
			{
				//For Offroad Simulator 4x4
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					if (Offroad.HitTest (Input.GetTouch (i).position)) {
						Application.OpenURL ("market://details?id=com.MELLATO.OffroadSimulator4x4");
					}
				}
				//For Monster Truck
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					if (MonsterTruck.HitTest (Input.GetTouch (i).position)) {
						Application.OpenURL ("market://details?id=com.TelreRa.BuggySimulator3D");

					}
				}
				//For Drift Racing Turbo
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					if (DriftRacingTurbo.HitTest (Input.GetTouch (i).position)) {
						Application.OpenURL ("market://details?id=com.TelreRa.CityDrivingSimulator3D");
					}
				}
				//for view all games
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					if (ViewAllGames.HitTest (Input.GetTouch (i).position)) {
						Application.OpenURL ("https://play.google.com/store/apps/developer?id=TelreRa");
					}
				}
			}
			// Won or Lost
			if (Input.GetTouch (i).phase == TouchPhase.Began)
			{
				// PlayerWon is set by the won block at the end of Update, so Continue can only
				// respond from the frame after GameWon is first seen.
				if (WonContinue.HitTest (Input.GetTouch (i).position) && PlayerWon == true && CharacterPickUp.GameWon == true)
				{
					// Each branch maps one scene name to the next and shows an interstitial. Level
					// 10 has no branch, so Continue there loads nothing but still hides itself.
					if (Application.loadedLevelName == "Level 1")
					{
						Application.LoadLevel ("Level 2");
						PlayerWon = false;
						AdmobVNTIS_Interstitial._showInterstitialImmediately ();
					}
					if(Application.loadedLevelName == "Level 2" )
					{
						Application.LoadLevel ("Level 3");
						PlayerWon = false;
						AdmobVNTIS_Interstitial._showInterstitialImmediately ();
					}

					if(Application.loadedLevelName == "Level 3" )
					{
						Application.LoadLevel ("Level 4");
						PlayerWon = false;
						AdmobVNTIS_Interstitial._showInterstitialImmediately ();
					}
					if (Application.loadedLevelName == "Level 4") 
					{
						Application.LoadLevel ("Level 5");
						PlayerWon = false;
						AdmobVNTIS_Interstitial._showInterstitialImmediately ();
					}
					if (Application.loadedLevelName == "Level 5")
					{
						Application.LoadLevel ("Level 6");
						PlayerWon = false;
						AdmobVNTIS_Interstitial._showInterstitialImmediately ();
					}
					if (Application.loadedLevelName == "Level 6") 
					{
						Application.LoadLevel ("Level 7");
						PlayerWon = false;
						AdmobVNTIS_Interstitial._showInterstitialImmediately ();
					}
					if (Application.loadedLevelName == "Level 7")
					{
						Application.LoadLevel ("Level 8");
						PlayerWon = false;
						AdmobVNTIS_Interstitial._showInterstitialImmediately ();
					}
					if (Application.loadedLevelName == "Level 8") 
					{
						Application.LoadLevel ("Level 9");
						PlayerWon = false;
						AdmobVNTIS_Interstitial._showInterstitialImmediately ();
					}
					if (Application.loadedLevelName == "Level 9")
					{
						Application.LoadLevel ("Level 10");
						PlayerWon = false;
						AdmobVNTIS_Interstitial._showInterstitialImmediately ();
					}
					// Hides the button once it has been used.
					WonContinue.gameObject.GetComponent<GUITexture>().enabled = false;
				}
			}
			if (Input.GetTouch (i).phase == TouchPhase.Began)
			{
				if (WonRestart.HitTest (Input.GetTouch (i).position) && PlayerWon == true && CharacterPickUp.GameWon == true)
				{
					// Reloads the current scene by index, and Start then resets the statics for
					// the fresh run.
					Application.LoadLevel (Application.loadedLevel);
					PlayerWon = false;
					WonRestart.gameObject.GetComponent<GUITexture>().enabled = false;
				}
			}
			if (Input.GetTouch (i).phase == TouchPhase.Began)
			{
				if (WonQuit.HitTest (Input.GetTouch (i).position) && PlayerWon == true && CharacterPickUp.GameWon == true)
				{
					Application.LoadLevel ("StartScreen");
					PlayerWon = false;
					WonQuit.gameObject.GetComponent<GUITexture>().enabled = false;
				}
			}
			if (Input.GetTouch (i).phase == TouchPhase.Began) 
			{
				if (LostQuit.HitTest (Input.GetTouch (i).position) && PlayerLost == true && CharacterPickUp.GameOver == true) 
				{
					Application.LoadLevel ("StartScreen");
					PlayerLost = false;
					LostQuit.gameObject.GetComponent<GUITexture>().enabled = false;
				}
			}
			if (Input.GetTouch (i).phase == TouchPhase.Began) 
			{
				if (LostRestart.HitTest (Input.GetTouch (i).position) && PlayerLost == true && CharacterPickUp.GameOver == true) 
				{
					// Restart also clears AudioListener.pause, which the game-over block sets
					// every frame while GameOver is true.
					Application.LoadLevel (Application.loadedLevel);
					PlayerLost = false;
					AudioListener.pause = false;
					LostRestart.gameObject.GetComponent<GUITexture>().enabled = false;
				}
			}

			i++;
		}
		//YouWon
		if (CharacterPickUp.GameWon == true)
		{
			YouWonMenu.SetActive (true);
			PlayerWon = true;
			CharacterPickUp.showgomenu = true;
			Vehicle.GetComponent<CarControllerV2> ().enabled = false;
			if (usingCameraOne == true)
			{
				BackCamera.GetComponent<CarCamera> ().enabled = false;
			}
		}
		//GameOver
		if (CharacterPickUp.GameOver == true) 
		{
			GameOverMenu.SetActive (true);
			PlayerLost = true;
			AudioListener.pause = true;
			CharacterPickUp.showgomenu = true;
			Vehicle.GetComponent<CarControllerV2> ().enabled = false;
			if (usingCameraOne == true)
			{
				BackCamera.GetComponent<CarCamera> ().enabled = false;
			}
		}
    }
}
