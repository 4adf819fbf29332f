/*
 * Runs the race session: each frame it updates race time, score, immunity and idle time, speaks
 * hints when the player stays idle, and handles keys or multi-finger taps in voice-driven pause
 * and tournament menus. Update and CheckTaps work together to reduce each touch gesture to one
 * finger count, which the menus read next to the keys for a single Update pass. Update reads race
 * time and damage through the static instance set in Awake, and Start calls Init to allocate the
 * per-road arrays. YouWin switches carStatus to Finish and stops the race clock, and from then on
 * Update runs its finish-screen handling.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
	public bool isMobile;
	/// <summary>
	/// Largest finger count from the latest tap gesture. CheckTaps sets it and Update clears it to
	/// 0 at its end. Values 1 and 2 are read next to keys in the menus below, and 3 toggles pause.
	/// </summary>
	public int lastTapNum;
	/// <summary>
	/// Set while a CheckTaps run is collecting counts, and cleared when that run finishes.
	/// </summary>
	bool touchPress;
	bool touchHold;
	public static bool debugDisableVoices;

	public static GameManager instance { get; private set; }
	public static float audioMultiplier = 0.33f;
    public bool isGamePaused;
    public enum PauseMenu { None, Resume, ReturnMenu, Restart }
    public PauseMenu pauseMenu;
    public enum TournamentMenu { None, NextTrack, ReturnMenu}
    public TournamentMenu tournamentMenu;
    public enum CarStatus { Weather, Instructions, Instructions_, PressEnter, EngineStart, Semaphore, Semaphore_, Start, Drive, Assest, AutoPilot, Finish, Explosion }
	/// <summary>
	/// Update gives idle prompts only in Start, Drive and Finish, and allows pausing only in
	/// Assest, AutoPilot and Drive. YouWin sets Finish.
	/// </summary>
	public CarStatus carStatus = CarStatus.PressEnter;
	public enum Language { Italian, English }
	public Language language = Language.English;
	public enum RoadType { GoStraight, StraightHole, StraightMud, TurnLeft, TurnRight, UpHill, DownHill, Jump }
	public RoadType[] trackType;
	public enum RoadDegree { Hard, Medium, Low }
	public RoadDegree[] trackDegree;
	public enum RoadAltitude { High, Medium, Little }
	public RoadAltitude[] trackAltitude;
	public int[] roadActualDegree;
	public int[] roadDegreeCar;
	public int actualTrackPos;
	public int actualTrackRot;
	public bool followCarRot;
	public float carDistanceLeft;
	public float carDistanceRight;
	public float assestTimer;
	public float autoPilotTimer;
	public float wheelAngle;
	public float actualWheelAngle;
	public float slideAngle;
	public float actualSlideAngle;
	public float actualSpeed;
	public float actualRPM;
	public int actualGear;
	public float midAirMultiplier;
	/// <summary>
	/// Number of road segments. It sizes each per-road array in Init and sets the score base of
	/// roadNum * 7, which is 630 at the default 90.
	/// </summary>
	public static int roadNum = 90;
	public float carDistanceSum;
	public Vector3 centerOfActualTrack;
	/// <summary>
	/// Seconds since the last key press or joystick movement. Update compares it with a threshold
	/// for each status to repeat spoken hints.
	/// </summary>
	public float timeWithoutInput;
	public bool musicEnabled;
	public bool goalSwitch;
	public bool isRaceStarted;
	public float raceTime;
	public int damageAmount;
	public bool waitForSpeech;
	public bool isImmune;
	public float immuneTimer;
	public bool carHasMud;
	public int carMudTimer;
	public int curvesWithoutIncidents;
	public bool holeIncident;
	public GameObject engineSound;
	public GameObject dirtSound;
	public GameObject dirtSoundMud;
	public GameObject asphaltSound;
    public GameObject pauseMenuPrefab;
    public bool tournamentMenuActive;
    public bool tournamentMenuActiveFinished;
    public bool tournamentSayOneTime;
    public int raceMin;
	public int raceSec;
	public int finalScore;

	/// <summary>
	/// Touch counts gathered over the frames of one gesture. CheckTaps keeps the largest and then
	/// empties the list.
	/// </summary>
	List<int> lastInputs = new List<int> ();
	/// <summary>
	/// Gives a gesture 0.2 seconds for all its fingers to land, then reduces the collected counts
	/// to their maximum. Update adds a count before it starts this coroutine, so the list is not
	/// empty here. Clearing touchPress lets Update start the next gesture once every finger is
	/// lifted.
	/// </summary>
	public IEnumerator CheckTaps()
	{
		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (0.2f));
		lastTapNum = Mathf.Max (lastInputs.ToArray ());
		Debug.Log (lastTapNum);
		lastInputs.Clear ();
		touchPress = false;
	}

	void Update()
	{
		// touchHold stops a finger that is still held from starting a second check after the first
		// one ends, and from adding counts that no check will read.
		if (Input.touchCount > 0) {
			// Example: one finger lands, and a second joins two frames later inside the 0.2
			// seconds. The list receives 1, 1, 2, and CheckTaps sets lastTapNum to 2.
			if (touchPress || !touchHold)
				lastInputs.Add (Input.touchCount);
			if (!touchPress && !touchHold) {
				StartCoroutine (CheckTaps ());
				touchPress = true;
				touchHold = true;
			}
		} else
			touchHold = false;

		// Example: raceTime 125.4 gives raceMin 2 and raceSec 5. With damageAmount 10 and 90
		// roads, finalScore is 630 - 125 - 10 = 495. All three values are recomputed every frame,
		// so they stop changing once isRaceStarted goes false.
		raceMin = Mathf.FloorToInt(instance.raceTime / 60);
		raceSec = Mathf.FloorToInt(instance.raceTime % 60);

		// The score is not clamped, so it goes negative when rounded time plus damage exceeds
		// roadNum * 7.
		finalScore = roadNum * 7 - Mathf.RoundToInt(instance.raceTime) - instance.damageAmount;

		// Immunity lasts until more than 0.1 seconds of scaled time have passed. The timer resets
		// while the car is not immune, so each new immunity starts from zero.
		if (isImmune) 
		{
			immuneTimer += Time.deltaTime;
			if (immuneTimer > 0.1f)
				isImmune = false;
		}

		else
			immuneTimer = 0;

		// Mud clears once carMudTimer exceeds 3, that is at 4 or more. This class only resets the
		// counter.
		if (carHasMud && carMudTimer > 3) 
		{
			carMudTimer = 0;
			carHasMud = false;
		}

		carDistanceSum = carDistanceLeft + carDistanceRight;

		// Before the finish, any key or a joystick deflection of 0.1 or more zeroes the idle
		// timer. At Finish, input no longer resets it, and it only advances while waitForSpeech is
		// false.
		if (carStatus != CarStatus.Finish) 
		{
			timeWithoutInput += Time.deltaTime;
			if (Input.anyKey || Mathf.Abs(Input.GetAxis("Joystick X")) >= 0.1f)
				timeWithoutInput = 0;
		}

		else 
		{
			if(!waitForSpeech)
				timeWithoutInput += Time.deltaTime;
		}

		// raceTime uses scaled delta time, so it stops while the game is paused at timeScale 0.
		if (isRaceStarted)
			raceTime += Time.deltaTime;

		// Each prompt re-arms by zeroing the timer, so the hint repeats every 8 seconds at Start
		// and every 4 seconds while driving, until input arrives.
		if (carStatus == CarStatus.Start) 
		{
			if (timeWithoutInput > 8) 
			{
				AudioManager.instance.Speak (AudioManager.Speech.PressEnter, 0);
				timeWithoutInput = 0;
			}
		}

		else if (carStatus == CarStatus.Drive) {
			if (timeWithoutInput > 4) 
			{
				AudioManager.instance.Speak (AudioManager.Speech.UseArrowKeys, 0);
				timeWithoutInput = 0;
			}
		}

		// Tournament Mode
		else if (carStatus == CarStatus.Finish) {
			// On the finish screen the prompt repeats after every 8 seconds counted by the idle
			// timer.
			if (timeWithoutInput > 8) 
			{
                if (TrackCarType.instance.tournamentMode && damageAmount > 80)
                {
                    AudioManager.instance.Speak(AudioManager.Speech.PressToMenu, 0);
                }

                else if (TrackCarType.instance.championshipMode && damageAmount > 80)
                {
                    AudioManager.instance.Speak(AudioManager.Speech.PressToMenu, 0);
                }

                else
                {
                    AudioManager.instance.Speak(AudioManager.Speech.PressToMenu, 0);
                }
				timeWithoutInput = 0;
			}

            // Outside tournament and championship, Space, Return or a one-finger tap loads
            // Loading, and Escape or a two-finger tap loads Menu. Space and Return use GetKey, so
            // a key that is already held when the finish screen appears also triggers the load.
            if (!TrackCarType.instance.tournamentMode && !TrackCarType.instance.championshipMode)
            {
                if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) || lastTapNum == 1)
                {
                    Debug.Log("CIAO1");
                    Application.LoadLevel("Loading");
                }
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 2)
                {
                    Debug.Log("CIAO2");
                    Application.LoadLevel("Menu");
                }
            }

            // In tournament or championship mode, these keys apply only when damageAmount is above
            // 80. At 80 or less, this block loads no scene.
            if (TrackCarType.instance.tournamentMode && damageAmount > 80)
            {
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 2)
                {
                    Application.LoadLevel("Menu");
                }
                if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) || lastTapNum == 1)
                {
                    Application.LoadLevel("Loading");
                }
            }

            else if (TrackCarType.instance.championshipMode && damageAmount > 80)
            {
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 2)
                {
                    Application.LoadLevel("Menu");
                }
                if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) || lastTapNum == 1)
                {
                    Application.LoadLevel("Loading");
                }
            }
        }

        // Tournament Menu
        if (tournamentMenuActive)
        {
            // Tab or a one-finger tap steps from None to NextTrack, then alternates between
            // NextTrack and ReturnMenu, speaking each option. Space, Return or a two-finger tap
            // confirms, and nothing is confirmed while the menu is still at None.
            switch (tournamentMenu)
            {
                case TournamentMenu.None:
                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        // Range(0, 2) on ints returns 0 or 1, so it picks one of two English
                        // recordings. Italian uses a single clip for each option.
                        if (language == Language.English)
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/Menu/next_track_" + UnityEngine.Random.Range(0, 2)) as AudioClip;
                        else
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/Menu/next_track") as AudioClip;
                        pauseMenuPrefab.GetComponent<AudioSource>().Play();
                        tournamentMenu = TournamentMenu.NextTrack;
                    }
                    break;

                case TournamentMenu.NextTrack:
                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        if (language == Language.English)
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/Menu/save_exit_" + UnityEngine.Random.Range(0, 2)) as AudioClip;
                        else
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/Menu/save_exit") as AudioClip;
                        pauseMenuPrefab.GetComponent<AudioSource>().Play();
                        tournamentMenu = TournamentMenu.ReturnMenu;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                    {
                        // trackNum is advanced before it is saved, so the in-memory value and the
                        // stored track number both point to the next track when Loading is loaded.
                        TrackCarType.instance.trackNum++;

                        if (TrackCarType.instance.tournamentMode)
                        {
                            PlayerPrefs.SetInt("inTournament", 1);
                            PlayerPrefs.SetInt("tournamentTrack", TrackCarType.instance.trackNum);
                        }
                        if (TrackCarType.instance.championshipMode)
                        {
                            PlayerPrefs.SetInt("inChampionship", 1);
                            PlayerPrefs.SetInt("championshipTrack", TrackCarType.instance.trackNum);
                        }

                        Application.LoadLevel("Loading");
                    }
                    break;

                case TournamentMenu.ReturnMenu:
                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        if (language == Language.English)
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/Menu/next_track_" + UnityEngine.Random.Range(0, 2)) as AudioClip;
                        else
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/Menu/next_track") as AudioClip;
                        pauseMenuPrefab.GetComponent<AudioSource>().Play();
                        tournamentMenu = TournamentMenu.NextTrack;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                    {
                        // Saves trackNum + 1 without changing trackNum, so the stored resume point
                        // is the following track. For example, trackNum 3 is stored as 4.
                        if (TrackCarType.instance.tournamentMode)
                        {
                            PlayerPrefs.SetInt("inTournament", 1);
                            PlayerPrefs.SetInt("tournamentTrack", TrackCarType.instance.trackNum + 1);
                        }
                        if (TrackCarType.instance.championshipMode)
                        {
                            PlayerPrefs.SetInt("inChampionship", 1);
                            PlayerPrefs.SetInt("championshipTrack", TrackCarType.instance.trackNum + 1);
                        }

                        Application.LoadLevel("Menu");
                    }
                    break;

            }
        }

        // The press_to_menu clip plays once, guarded by tournamentSayOneTime. After that, Escape
        // or a two-finger tap zeroes every stored progress key of the active mode and returns to
        // Menu.
        if (tournamentMenuActiveFinished)
        {
            if (!tournamentSayOneTime)
            {
                if (language == Language.English)
                    pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/press_to_menu_" + UnityEngine.Random.Range(0, 2)) as AudioClip;
                else
                    pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/press_to_menu") as AudioClip;
                pauseMenuPrefab.GetComponent<AudioSource>().Play();
                tournamentSayOneTime = true;
            }

            if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 2)
            {

                if (TrackCarType.instance.tournamentMode)
                {
                    PlayerPrefs.SetInt("tournamentFinalScore", 0);
                    PlayerPrefs.SetInt("tournamentTrackGoal", 0);
                    PlayerPrefs.SetInt("tournamentTrack", 0);
                    PlayerPrefs.SetInt("inTournament", 0);
                }

                if (TrackCarType.instance.championshipMode)
                {
                    PlayerPrefs.SetInt("championshipFinalScore", 0);
                    PlayerPrefs.SetInt("championshipTrackGoal", 0);
                    PlayerPrefs.SetInt("championshipTrack", 0);
                    PlayerPrefs.SetInt("inChampionship", 0);
                }

                Application.LoadLevel("Menu");
            }
        }

        // Check if key down
        if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
        {
            // Check in which phase of the game we are
            if (carStatus == CarStatus.Assest || carStatus == CarStatus.AutoPilot || carStatus == CarStatus.Drive)
            {
                // Pause the game
                if (Time.timeScale > 0)
                {
                    // Escape or a three-finger tap toggles pause only in Assest, AutoPilot or
                    // Drive. A timeScale above 0 means the game is running, so this branch pauses,
                    // resets the pause menu to None and speaks the pause clip.
                    pauseMenu = PauseMenu.None;
                    if (language == Language.English)
                        pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/pause_" + UnityEngine.Random.Range(0, 2)) as AudioClip;
                    else
                        pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/pause") as AudioClip;
                    pauseMenuPrefab.GetComponent<AudioSource>().Play();
                    isGamePaused = true;
                    Time.timeScale = 0;
                }

                // Unpause the game
                else
                {
                    // Unpausing here bypasses the menu and restores normal speed directly.
                    isGamePaused = false;
                    Time.timeScale = 1;

                }
            }

        }

        // Pause Menu
        if (isGamePaused)
        {
            // Tab or a one-finger tap cycles from None to Resume, then ReturnMenu, then Restart,
            // and back to Resume, speaking each option. Space, Return or a two-finger tap confirms
            // the current option, and nothing is confirmed at None.
            switch (pauseMenu)
            {
                case PauseMenu.None:
                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        // Range(0, 3) picks one of three English resume clips: 0, 1 or 2.
                        if (language == Language.English)
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/resume_game_" + UnityEngine.Random.Range(0, 3)) as AudioClip;
                        else
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/resume_game") as AudioClip;
                        pauseMenuPrefab.GetComponent<AudioSource>().Play();
                        pauseMenu = PauseMenu.Resume;
                    }
                    break;

                case PauseMenu.Resume:
                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        if (language == Language.English)
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/return_menu_" + UnityEngine.Random.Range(0, 2)) as AudioClip;
                        else
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/return_menu") as AudioClip;
                        pauseMenuPrefab.GetComponent<AudioSource>().Play();
                        pauseMenu = PauseMenu.ReturnMenu;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                    {
                        isGamePaused = false;
                        Time.timeScale = 1;
                    }
                    break;

                case PauseMenu.ReturnMenu:
                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        if (language == Language.English)
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/restart_" + UnityEngine.Random.Range(0, 2)) as AudioClip;
                        else
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/restart") as AudioClip;
                        pauseMenuPrefab.GetComponent<AudioSource>().Play();
                        pauseMenu = PauseMenu.Restart;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                    {
                        // Time.timeScale is global and stays at 0 across a scene load, so it is
                        // restored before leaving for Menu. Restart does the same before loading
                        // Loading.
                        Time.timeScale = 1;
                        Application.LoadLevel("Menu");
                    }
                    break;

                case PauseMenu.Restart:
                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        if (language == Language.English)
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/resume_game_" + UnityEngine.Random.Range(0, 3)) as AudioClip;
                        else
                            pauseMenuPrefab.GetComponent<AudioSource>().clip = Resources.Load("Sfx" + langFolder + "/resume_game") as AudioClip;
                        pauseMenuPrefab.GetComponent<AudioSource>().Play();
                        pauseMenu = PauseMenu.Resume;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                    {
                        Time.timeScale = 1;
                        Application.LoadLevel("Loading");
                    }
                    break;

            }


            // The mute is re-applied every frame while paused, so anything that unmutes these
            // sources during the pause is overridden on the next frame.
            engineSound.GetComponent<AudioSource>().mute = true;
            dirtSound.GetComponent<AudioSource>().mute = true;
            dirtSoundMud.GetComponent<AudioSource>().mute = true;
            asphaltSound.GetComponent<AudioSource>().mute = true;

        }

        else
        {
            // Unity's object-to-bool check skips sources that are unassigned or have been
            // destroyed.
            if (engineSound)
                engineSound.GetComponent<AudioSource>().mute = false;
            if (dirtSound)
                dirtSound.GetComponent<AudioSource>().mute = false;
            if (dirtSoundMud)
                dirtSoundMud.GetComponent<AudioSource>().mute = false;
            if (asphaltSound)
                asphaltSound.GetComponent<AudioSource>().mute = false;

        }

        // Clearing the count here means a gesture's value is read by only one Update pass.
        lastTapNum = 0;

	}

    /// <summary>
    /// Allocates fresh per-road arrays of length roadNum, replacing any existing contents, and then
    /// applies the skybox. Start calls it before the first Update.
    /// </summary>
    public void Init()
    {
        trackType = new RoadType[roadNum];
        trackDegree = new RoadDegree[roadNum];
        trackAltitude = new RoadAltitude[roadNum];
        roadActualDegree = new int[roadNum];
        roadDegreeCar = new int[roadNum];

        SkyboxManager.instance.ApplySkybox();
    }

	public string langFolder;
	void Awake() {

		// isMobile keeps its inspector value only in the OSX editor. Every other platform forces
		// it to false, and then the iPhone player sets it back to true.
		if (Application.platform != RuntimePlatform.OSXEditor)
			isMobile = false;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
			isMobile = true;

		// Update reads raceTime and damageAmount through instance, so this assignment has to be in
		// place before the first Update.
		instance = this;
	}

	public void Start()
	{
		Init();

		// langFolder is appended to "Sfx" in every voice clip path, giving folders such as Sfx-en
		// or Sfx-it. A value not listed here falls back to English.
		switch (language) {
		case Language.English:
			langFolder = "-en";
			break;
		case Language.Italian:
			langFolder = "-it";
			break;
		default:
			langFolder = "-en";
			break;

		}

        // Marks the stored tournament or championship as in progress when a race in that mode
        // starts. If both mode flags are set, only the tournament flag is written.
        if (TrackCarType.instance.tournamentMode)
            PlayerPrefs.SetInt("inTournament", 1);

        else if (TrackCarType.instance.championshipMode)
            PlayerPrefs.SetInt("inChampionship", 1);
    }



    /// <summary>
    /// Set by the first YouWin call so that its finish work runs only once.
    /// </summary>
    private bool gameWon;
	
	/// <summary>
	/// Ends the race once. It stops the music and plays the finish jingle, starts AudioManager's
	/// GameFinish coroutine by name, and stops the race clock so raceTime and finalScore freeze. It
	/// then sets carStatus to Finish, which switches Update to its finish-screen handling.
	/// </summary>
	public void YouWin() {
		
		if (!gameWon) {
            MusicManager.instance.StopMusic();

            GameObject.Find("FinishJingle").GetComponent<AudioSource>().Play();

            AudioManager.instance.trackFinished = true;
			AudioManager.instance.StartCoroutine("GameFinish");

			isRaceStarted = false;
			carStatus = CarStatus.Finish;
			// JingleNation and JingleRegion are the looping jingles JingleManager creates under
			// the car. They are muted here, while the ambient objects found by name are destroyed.
			GameObject.Find ("JingleNation").GetComponent<AudioSource> ().mute = true;
			GameObject.Find ("JingleRegion").GetComponent<AudioSource> ().mute = true;
			Destroy (GameObject.Find ("CheeringPeople(Clone)"));
			Destroy (GameObject.Find ("AmbientSound"));
			Destroy (GameObject.Find ("WindSound"));
			Destroy (GameObject.Find ("AsphaltSound"));
			Destroy (GameObject.Find ("DirtSound"));
			Destroy (GameObject.Find ("BackgroundMusic"));
			gameWon = true;
		}
	}	
}
