/*
 * Runs an audio-only pre-race menu as a state machine that advances once per frame. Update reads
 * keyboard keys or multi-finger taps and switches on phase and its sub-menus. Each state speaks
 * once through a clip coroutine, and the said flag stops it from repeating. A choice moves from
 * the main list through the optional tournament or championship menus to nation, track and vehicle
 * selection. It then passes confirmations, an engine preview and a stereo channel check before the
 * Loading scene is loaded. Selections are pushed into TrackCarType.instance as they change,
 * tournament and championship progress is kept in PlayerPrefs, and the Go helpers stop named
 * coroutines and reset said so the next state can speak.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Needs an AudioSource on its own GameObject for speech and engine sound, and one on the main
/// camera for menu music.
/// </summary>
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last MenuManager to wake is the one other code reaches.
    /// </summary>
    public static MenuManager instance { get; private set; }

    /// <summary>
    /// Picks the clip folder suffix in Start, and decides whether English random clip variants are
    /// used.
    /// </summary>
    public Language language = Language.English;
    /// <summary>
    /// Decides which menu items are open and how many nations, tracks and vehicles Tab cycles
    /// through; only Full opens tournament and championship.
    /// </summary>
    public GameType gameType = GameType.BackerDemo;

    /// <summary>
    /// Read only in Awake, where it mutes this object's AudioSource; SayWordPan checks
    /// GameManager.debugDisableVoices instead.
    /// </summary>
    public static bool debugDisableVoices = false;

    /// <summary>
    /// Set in Awake from the runtime platform.
    /// </summary>
    public bool isMobile;
    /// <summary>
    /// Holds the number of fingers seen in the last tap window and is cleared at the end of Update:
    /// one finger acts like Tab, two like Space or Return, three like Escape.
    /// </summary>
    public int lastTapNum = 0; //0: none, 1: up, 2: left/select, 3: right
    /// <summary>
    /// True while a CheckTaps call is pending, so a held touch schedules only one call per window.
    /// </summary>
    private bool touchPress;
    /// <summary>
    /// Touch counts recorded on each frame of the current window; their maximum decides the tap.
    /// </summary>
    private List<int> lastInputs = new List<int>();  //Input count.

    //phase
    public Phase phase;
    /// <summary>
    /// Focused main-menu item while phase is MainPhase; its default is SingleRace.
    /// </summary>
    public MainPhase mainPhase;
    /// <summary>
    /// Focus inside the tournament menu; it is forced to New whenever no tournament is saved.
    /// </summary>
    public TournamentPhase tournamentPhase;
    /// <summary>
    /// Focus inside the championship menu; it is forced to New whenever no championship is saved.
    /// </summary>
    public ChampionshipPhase championshipPhase;

    /// <summary>
    /// Means the current state's clip has already been started. The Update cases start a clip only
    /// while this is false, and the transition helpers clear it so the new state speaks once.
    /// </summary>
    public bool said;

    public enum Language
    {
        Italian,
        English
    }

    public enum GameType
    {
        Demo,
        BackerDemo,
        Full
    }

    /// <summary>
    /// Top-level states: intro clips, the main menu and its sub-menus, then selection and
    /// confirmation steps and the race hand-off; Instructions, BuyGame, TournamentDemo and Credits
    /// return to MainPhase.
    /// </summary>
    public enum Phase
    {
        //Intro
        Voiceover,
        UseHeadphones,
        Welcome,
        MenuInstructions,
        
        //PHASE 4

        MainPhase,
        TournamentPhase,
        ChampionshipPhase,
        SelCircuitPhase,
        SelCircuit2Phase,
        CircuitDescription,
        ConfirmCircuit,
        SelVehiclePhase,
        VehicleDescription,
        MotorSound,
        ConfirmVehicle,
        StartRace,
        ChannelCheck,
        ReadyToStart,
        GoToLevel,
        Instructions,
        BuyGame,
        TournamentDemo,
        Credits
    }

    /// <summary>
    /// Main-menu items in Tab order; BuyGame can only be reached in builds other than Full.
    /// </summary>
    public enum MainPhase
    {
        SingleRace,
        Tournament,
        Championship,
        HowToPlay,
        Credits,
        BuyGame
    }

    public enum TournamentPhase
    {
        Resume,
        New
    }

    public enum ChampionshipPhase
    {
        Resume,
        New
    }
    
    /// <summary>
    /// Target of GoNext; each intro case sets it on every frame before the clip or a key press can
    /// use it.
    /// </summary>
    public Phase nextPhase;
    public MainPhase nextMainPhase;

    /// <summary>
    /// Chosen mode, copied into TrackCarType.instance; it decides how circuits cycle, which clips
    /// play and what GoToLevel saves.
    /// </summary>
    public bool tournamentMode;
    /// <summary>
    /// Restored from PlayerPrefs in Awake; the Resume item can only be reached while it is true.
    /// </summary>
    public bool inTournament;
    public int tournamentTrack;

    /// <summary>
    /// Championship counterpart of tournamentMode; the main menu sets the two as an exclusive pair.
    /// </summary>
    public bool championshipMode;
    /// <summary>
    /// Restored from PlayerPrefs in Awake; the Resume item can only be reached while it is true.
    /// </summary>
    public bool inChampionship;
    public int championshipTrack;

    /// <summary>
    /// Nation being browsed: 0 is the prompt and cannot be confirmed, then 1 to 8 and 11, depending
    /// on gameType and mode.
    /// </summary>
    public int selCircuitPhase;
    /// <summary>
    /// Track within the nation: 0 is the prompt, then 1 to 5, or only 1 for nation 11.
    /// </summary>
    public int selCircuit2Phase;
    /// <summary>
    /// Vehicle being browsed: 0 is the prompt, then 1 to 11; carNum and the engine clip use it
    /// minus one.
    /// </summary>
    public int vehiclePhase;

    /// <summary>
    /// Sub-state of ConfirmCircuit: false offers confirmation, true offers the description.
    /// </summary>
    public bool circuitDesc;
    /// <summary>
    /// Sub-state of ConfirmVehicle, toggled the same way as circuitDesc.
    /// </summary>
    public bool vehicleDesc;
    
    /// <summary>
    /// Set while the engine preview plays, so Update ramps pitch and volume; clearing it restores
    /// the defaults.
    /// </summary>
    public bool engineDecreasePitch;
    public float enginePitch = 1;
    public float engineVolume = 2;
    /// <summary>
    /// Direction of the ramp: pitch climbs until it passes 3, then falls.
    /// </summary>
    public bool engineAccelerate = true;

    /// <summary>
    /// Menu music level before audioMultiplier is applied; it fades up to 0.2 once and fades down
    /// in GoToLevel.
    /// </summary>
    public float audioMenuVolume;
    /// <summary>
    /// Set once the fade-up reaches 0.2, which ends the fade.
    /// </summary>
    public bool audioMenuIncrease;

    /// <summary>
    /// True when a new tournament was started, so GoToLevel writes fresh progress instead of
    /// reading the saved progress.
    /// </summary>
    public bool newTournament;
    /// <summary>
    /// True for a new championship; it picks the start clips and makes GoToLevel write fresh
    /// progress.
    /// </summary>
    public bool newChampionship;
    /// <summary>
    /// Set by VehicleMotorRumble after the preview and its pause; the MotorSound state then moves
    /// on to ConfirmVehicle.
    /// </summary>
    public bool waitForMotorSound;

    /// <summary>
    /// Static, so it outlives scene reloads: once the main menu has been reached, the intro skips
    /// straight to MainPhase.
    /// </summary>
    public static bool alreadyReadInstructions;

    /// <summary>
    /// Suffix of the Sfx resource folder, giving paths such as Sfx-en/Menu/ followed by the clip
    /// name.
    /// </summary>
    public string langFolder;

    //Clips lenght
    private static float defaultVolume = 0.75f;
    /// <summary>
    /// Pause after a complete clip before the next step.
    /// </summary>
    private static float pauseAmount = 0.5f;
    /// <summary>
    /// Shorter pause between a description label and its value.
    /// </summary>
    private static float sayPauseAmount = 0.25f;

    /// <summary>
    /// Maps language to the folder suffix, -it for Italian and -en otherwise; it runs before the
    /// first Update, so every clip path built there already has the suffix.
    /// </summary>
    void Start ()
    {
        switch(language)
        {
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
    }


    //Mobile taps
    void CheckTaps()
    {
        // Takes the most fingers seen during the window, so counts 1, 2, 2, 1 give 2, a select.
        // lastInputs is never empty here because a count is added before CheckTaps is scheduled.
        lastTapNum = Mathf.Max(lastInputs.ToArray());
        lastInputs.Clear();
        // Lets the next touch open a new window.
        touchPress = false;
    }

    /// <summary>
    /// Collects touch input, runs the engine and music volume ramps, then does one step of the
    /// phase state machine, and finally clears lastTapNum so a tap acts in one pass only.
    /// </summary>
    void Update ()
    {
        //Mobile input update
        if (Input.touchCount > 0)
        {
            // Every frame with a touch adds its count, and the 0.2 second window gathers them so
            // fingers landing slightly apart still count as one tap.
            lastInputs.Add(Input.touchCount);
            if (!touchPress)
            {
                Invoke("CheckTaps", 0.2f);
                touchPress = true;
            }
        }
        

        // Ramp example from pitch 1: at 3 per second the pitch passes 3 after about 0.67 s, then
        // it falls by about 1.11 per second while volume falls by 1.2 per second from 2.
        if (engineDecreasePitch)
        {
            if (engineAccelerate)
            {
                enginePitch += Time.deltaTime * 3;
                if (enginePitch > 3)
                {
                    engineAccelerate = false;
                }
            }
            else
            {
                enginePitch -= Time.deltaTime / 0.9f;
                engineVolume -= Time.deltaTime * 1.2f;
            }
            
            GetComponent<AudioSource>().pitch = enginePitch;
            // Volume is scaled by the options multiplier, like all menu audio here.
            GetComponent<AudioSource>().volume = engineVolume*OptionsManager.audioMultiplier;
        }
        else
        {
            // Outside the preview the ramp state is reset, so the next preview starts from pitch 1
            // and volume 2, and speech plays at pitch 1 and volume 0.66.
            engineAccelerate = true;
            enginePitch = 1;
            engineVolume = 2;
            GetComponent<AudioSource>().pitch = 1f;
            GetComponent<AudioSource>().volume = 0.66f;
        }


        // Fade-up: from 0 the level gains 0.2 per second and reaches 0.2 in about one second; the
        // volume is written before the increment.
        if (!audioMenuIncrease)
        {
            Camera.main.GetComponent<AudioSource>().volume = audioMenuVolume * OptionsManager.audioMultiplier;
            if (audioMenuVolume < 0.2f)
            {
                audioMenuVolume += Time.deltaTime / 5;
            }
            else
            {
                audioMenuIncrease = true;
            }
        }

        // Fade-down while the loading clip plays; audioMenuVolume keeps falling every frame until
        // the scene changes.
        if (phase == Phase.GoToLevel)
        {
            Camera.main.GetComponent<AudioSource>().volume = audioMenuVolume * OptionsManager.audioMultiplier;
            audioMenuVolume -= Time.deltaTime / 5;
        }

        switch (phase)
        {
            // Intro chain: each clip moves on by itself through SayClipAndGoNext after its length
            // plus pauseAmount, or at once on select.
            case Phase.Voiceover:
                nextPhase = Phase.UseHeadphones;

                if (!said)
                {
                    // Parameters are the clip name, the phase to go to and the number of English
                    // variants.
                    object[] parameters = { "voiceover", nextPhase, 2 };
                    StartCoroutine("SayClipAndGoNext", parameters);
                }
                // Select skips the rest of the clip, and GoNext stops the coroutine so it cannot
                // also advance later.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                {                   
                    GoNext();
                }
                // Overrides nextPhase and jumps on the first frame, which cuts off the voiceover
                // that was just started.
                if(alreadyReadInstructions)
                {
                    nextPhase = Phase.MainPhase;
                    GoNext();
                }
                break;
            case Phase.UseHeadphones:
                nextPhase = Phase.Welcome;

                if (!said)
                {
                    object[] parameters = { "headphones", nextPhase, 3 };
                    StartCoroutine("SayClipAndGoNext", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                {                   
                    GoNext();
                }
                break;
            case Phase.Welcome:
                nextPhase = Phase.MenuInstructions;

                if (!said)
                {
                    object[] parameters = { "welcome", nextPhase, 4 };
                    StartCoroutine("SayClipAndGoNext", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                {                    
                    GoNext();
                }
                break;
            case Phase.MenuInstructions:
                nextPhase = Phase.MainPhase;

                if(!said)
                {
                    object[] parameters = { "menu_instructions", nextPhase, 2 };
                    StartCoroutine("SayClipAndGoNext", parameters);
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                {                    
                    GoNext();
                }
                break;


            // Main menu: Tab or one finger moves forward, Shift+Tab moves back, and select enters
            // the item. Each item speaks once through SayClip after GoNextMain clears said.
            case Phase.MainPhase:
                switch (mainPhase)
                {
                    case MainPhase.SingleRace:
                        // Reaching the main menu marks the intro as heard for later visits.
                        if(!alreadyReadInstructions)
                        {
                            alreadyReadInstructions = true;
                        }

                        if (!said)
                        {
                            // The second parameter is the number of English variants; 0 loads the
                            // bare name.
                            object[] parameters = { "single_race", 3 };
                            StartCoroutine("SayClip", parameters);
                        }

                        // Shift+Tab from the first item wraps to Credits, even in builds where Tab
                        // from Credits goes on to BuyGame.
                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                GoNextMain(MainPhase.Credits);
                            }
                            else
                            {
                                GoNextMain(MainPhase.Tournament);
                            }
                        }
                        // A single race clears both modes here and in TrackCarType.instance, and
                        // starts nation browsing at the prompt.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                        {
                            selCircuitPhase = 0;
                            tournamentMode = false;
                            championshipMode = false;
                            TrackCarType.instance.tournamentMode = false;
                            TrackCarType.instance.championshipMode = false;
                            GoPhase(Phase.SelCircuitPhase);
                        }
                        // Escape quits the application from this item only.
                        if (Input.GetKeyDown(KeyCode.Escape))
                        {
                            Application.Quit();
                        }
                        break;

                    case MainPhase.Tournament:
                        if (!said)
                        {
                            object[] parameters = { "tournament", 3 };
                            StartCoroutine("SayClip", parameters);
                        }

                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                GoNextMain(MainPhase.SingleRace);
                            }
                            else
                            {
                                GoNextMain(MainPhase.Championship);
                            }
                        }
                        // Builds other than Full hear the locked notice instead of opening the
                        // tournament menu.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                        {
                            if (gameType == GameType.Full)
                            {
                                tournamentMode = true;
                                TrackCarType.instance.tournamentMode = true;
                                championshipMode = false;
                                TrackCarType.instance.championshipMode = false;
                                GoPhase(Phase.TournamentPhase);
                            }
                            else
                            {
                                GoPhase(Phase.TournamentDemo);
                            }
                        }
                        break;

                    case MainPhase.Championship:
                        if (!said)
                        {
                            // There is only one English variant, so championship_0 is always used.
                            object[] parameters = { "championship", 1 };
                            StartCoroutine("SayClip", parameters);
                        }

                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                GoNextMain(MainPhase.Tournament);
                            }
                            else
                            {
                                GoNextMain(MainPhase.HowToPlay);
                            }
                        }
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                        {
                            if (gameType == GameType.Full)
                            {
                                championshipMode = true;
                                // Modes are set in pairs, so at most one is true after any
                                // main-menu choice.
                                TrackCarType.instance.championshipMode = true;
                                tournamentMode = false;
                                TrackCarType.instance.tournamentMode = false;
                                GoPhase(Phase.ChampionshipPhase);
                            }
                            else
                            {
                                GoPhase(Phase.TournamentDemo);
                            }
                        }
                        break;

                    case MainPhase.HowToPlay:
                        if (!said)
                        {
                            object[] parameters = { "how_to_play", 2 };
                            StartCoroutine("SayClip", parameters);
                        }

                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                GoNextMain(MainPhase.Championship);
                            }
                            else
                            {
                                GoNextMain(MainPhase.Credits);
                            }
                        }
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)|| lastTapNum == 2)
                        {
                            selCircuitPhase = 0;
                            GoPhase(Phase.Instructions);
                        }
                        break;

                    case MainPhase.Credits:
                        if (!said)
                        {
                            object[] parameters = { "credits", 1 };
                            StartCoroutine("SayClip", parameters);
                        }

                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                GoNextMain(MainPhase.HowToPlay);
                            }
                            else
                            {
                                // In Full builds the list wraps from Credits to SingleRace, so
                                // BuyGame can only be reached in other builds.
                                switch (gameType)
                                {
                                    case GameType.Full:
                                        GoNextMain(MainPhase.SingleRace);
                                        break;
                                    default:
                                        GoNextMain(MainPhase.BuyGame);
                                        break;
                                }
                            }
                        }
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                        {
                            selCircuitPhase = 0;
                            GoPhase(Phase.Credits);
                        }
                        break;


                    case MainPhase.BuyGame:
                        if (!said)
                        {
                            object[] parameters = { "buy_game", 3 };
                            StartCoroutine("SayClip", parameters);
                        }

                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                // In non-Full builds, Shift+Tab on BuyGame goes back to Credits.
                                switch (gameType)
                                {
                                    case GameType.Full:
                                        GoNextMain(MainPhase.SingleRace);
                                        break;
                                    default:
                                        GoNextMain(MainPhase.Credits);
                                        break;
                                }
                            }
                            else
                            {
                                GoNextMain(MainPhase.SingleRace);
                            }
                        }
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                        {
                            selCircuitPhase = 0;
                            GoPhase(Phase.BuyGame);
                        }
                        break;
                }
                break;

            // Tournament sub-menu: with no saved tournament the focus is forced to New, and Tab
            // cannot reach Resume.
            case Phase.TournamentPhase:
                if (!inTournament)
                {
                    tournamentPhase = TournamentPhase.New;
                }

                switch (tournamentPhase)
                {
                    case TournamentPhase.Resume:
                        // Escape returns to the main menu through GoPhaseFix, which announces
                        // SingleRace at once.
                        if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                        {
                            mainPhase = MainPhase.SingleRace;
                            GoPhaseFix(Phase.MainPhase);
                        }
                        if (!said)
                        {
                            object[] parameters = { "resume_tournament", 2 };
                            StartCoroutine("SayClip", parameters);
                        }

                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            GoNextTournament(TournamentPhase.New);
                        }
                        // Resume skips nation selection, and GoToLevel later reads nation and
                        // track from PlayerPrefs; said is cleared here directly because GoPhase is
                        // not called.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                        {
                            newTournament = false;
                            said = false;
                            phase = Phase.SelVehiclePhase;
                        }
                        break;

                    case TournamentPhase.New:
                        if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                        {
                            mainPhase = MainPhase.SingleRace;
                            GoPhaseFix(Phase.MainPhase);
                        }
                        if (!said)
                        {
                            object[] parameters = { "new_tournament", 3 };
                            StartCoroutine("SayClip", parameters);
                        }

                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            if (inTournament)
                            {
                                GoNextTournament(TournamentPhase.Resume);
                            }
                        }
                        // A new tournament starts nation browsing at the prompt; tournamentMode
                        // limits it to nations 1 to 8 and skips the track choice.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                        {
                            newTournament = true;
                            selCircuitPhase = 0;
                            GoPhase(Phase.SelCircuitPhase);
                        }
                        break;
                }
                break;

            // Same shape as the tournament sub-menu, but a new championship skips circuit
            // selection, because GoToLevel starts it at nation 1, track 1.
            case Phase.ChampionshipPhase:
                if (!inChampionship)
                {
                    championshipPhase = ChampionshipPhase.New;
                }

                switch (championshipPhase)
                {
                    case ChampionshipPhase.Resume:
                        if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                        {
                            mainPhase = MainPhase.SingleRace;
                            GoPhaseFix(Phase.MainPhase);
                        }
                        if (!said)
                        {
                            object[] parameters = { "resume_championship", 2 };
                            StartCoroutine("SayClip", parameters);
                        }

                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            GoNextChampionship(ChampionshipPhase.New);
                        }
                        // A resumed championship skips vehicle selection as well. The saved car is
                        // restored in GoToLevel, and is the vehicle that ConfirmVehicle describes.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                        {
                            // carNum was saved as vehiclePhase minus one, so one is added back: a
                            // saved car 4 gives vehiclePhase 5, the value SelVehiclePhase would
                            // have set.
                            vehiclePhase = PlayerPrefs.GetInt("championshipCar", 0) + 1;
                            newChampionship = false;
                            said = false;
                            phase = Phase.StartRace;
                        }
                        break;

                    case ChampionshipPhase.New:
                        if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                        {
                            mainPhase = MainPhase.SingleRace;
                            GoPhaseFix(Phase.MainPhase);
                        }
                        if (!said)
                        {
                            object[] parameters = { "new_championship", 2 };
                            StartCoroutine("SayClip", parameters);
                        }

                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            if (inChampionship)
                            {
                                GoNextChampionship(ChampionshipPhase.Resume);
                            }
                        }
                        // Enter goes straight to vehicle selection.
                        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                        {
                            newChampionship = true;
                            selCircuitPhase = 0;
                            GoPhase(Phase.SelVehiclePhase);
                        }
                        break;
                }
                break;

            // Nation browsing: Escape returns to the tournament menu focused on New, or to the
            // main menu.
            case Phase.SelCircuitPhase:
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    if (tournamentMode)
                    {
                        tournamentPhase = TournamentPhase.New;
                        GoPhaseFixTournament(Phase.TournamentPhase);
                    }
                    else
                    {
                        mainPhase = MainPhase.SingleRace;
                        GoPhaseFix(Phase.MainPhase);
                    }    
                }
                if (!said)
                {
                    // The index is joined to the resource path, so index 3 loads Circuits/3 and
                    // index 0 speaks the prompt.
                    object[] parameters = { "Circuits/" + selCircuitPhase, 0 };
                    StartCoroutine("SayClip", parameters);
                }

                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                {
                    // Clearing said makes the new index speak on the next frame.
                    said = false;
                    switch (gameType)
                    {
                        // Demo: 0 goes to 1 and then stays on 1.
                        case GameType.Demo:
                            if (selCircuitPhase > 0)
                            {
                                selCircuitPhase = 1;
                            }
                            else
                            {
                                selCircuitPhase++;
                            }
                            break;
                        // BackerDemo cycles 0, 1, 11, 1, 11 and so on.
                        case GameType.BackerDemo:
                            if (selCircuitPhase == 0)
                            {
                                selCircuitPhase = 1;
                            }
                            else if (selCircuitPhase == 1)
                            {
                                selCircuitPhase = 11;
                            }
                            else if (selCircuitPhase == 11)
                            {
                                selCircuitPhase = 1;
                            }
                            break;
                        case GameType.Full:
                            // Full single race: forward order is 1 to 8, then 11, then 1, with the
                            // test >7 sending 8 to 11. Backward sends 11 to 8, 0 or 1 to 11, and
                            // otherwise steps down by one.
                            if (!TrackCarType.instance.tournamentMode)
                            {
                                if (Input.GetKey(KeyCode.LeftShift))
                                {
                                    // Shift from 11 lands on 8.
                                    if (selCircuitPhase == 11)
                                    {
                                        selCircuitPhase = 8;
                                    }
                                    else if (selCircuitPhase < 2)
                                    {
                                        selCircuitPhase = 11;
                                    }
                                    else
                                    {
                                        selCircuitPhase--;
                                    }
                                }
                                else
                                {
                                    if (selCircuitPhase == 11)
                                    {
                                        selCircuitPhase = 1;
                                    }
                                    else if (selCircuitPhase > 7)
                                    {
                                        selCircuitPhase = 11;
                                    }
                                    else
                                    {
                                        selCircuitPhase++;
                                    }
                                }
                            }
                            else
                            {
                                // Full tournament: only nations 1 to 8, wrapping both ways; 11 is
                                // never offered.
                                if (Input.GetKey(KeyCode.LeftShift))
                                {
                                    if (selCircuitPhase < 2)
                                    {
                                        selCircuitPhase = 8;
                                    }
                                    else
                                    {
                                        selCircuitPhase--;
                                    }
                                }
                                else
                                {
                                    if (selCircuitPhase > 7)
                                    {
                                        selCircuitPhase = 1;
                                    }
                                    else
                                    {
                                        selCircuitPhase++;
                                    }
                                }
                            }
                            break;
                    }
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                {
                    // Index 0 is the prompt and cannot be confirmed. Tournaments confirm the
                    // nation directly, while single races go on to pick a track.
                    if (selCircuitPhase != 0)
                    {
                        if (tournamentMode)
                        {
                            GoPhase(Phase.ConfirmCircuit);
                        }
                        else
                        {
                            GoPhase(Phase.SelCircuit2Phase);
                        }
                    }
                }
                break;

            case Phase.SelCircuit2Phase:
                // The clip number joins the two indices as text: nation 3 with track 2 gives 32,
                // and nation 11 with track 1 gives 111.
                int circuitClipNum = int.Parse(String.Empty + selCircuitPhase + selCircuit2Phase);
                // Last digit of that number; it is 0 only while the track index is 0, the prompt.
                string trackDigit = circuitClipNum.ToString().Substring(circuitClipNum.ToString().Length - 1, 1);

                // Escape clears all selections and returns to nation browsing, announcing its
                // prompt through GoPhaseFixCircuit.
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    vehiclePhase = 0;
                    selCircuitPhase = 0;
                    selCircuit2Phase = 0;
                    GoPhaseFixCircuit(Phase.SelCircuitPhase);
                }

                if (!said)
                {
                    // The track prompt uses one shared clip for every nation.
                    if (trackDigit == "0")
                    {
                        object[] parameters = { "InternalCircuits/0", 0 };
                        StartCoroutine("SayClip", parameters);
                    }
                    else
                    {
                        object[] parameters = { "InternalCircuits/" + circuitClipNum, 0 };
                        StartCoroutine("SayClip", parameters);
                    }
                }
                if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                {
                    said = false;
                    switch (gameType)
                    {
                        // Demo: track 0 goes to 1 and stays there.
                        case GameType.Demo:
                            if (selCircuit2Phase > 0)
                            {
                                selCircuit2Phase = 1;
                            }
                            else
                            {
                                selCircuit2Phase++;
                            }
                            break;
                        // BackerDemo: nation 11 has a single track, and the other nations cycle 1
                        // to 5.
                        case GameType.BackerDemo:
                            if (selCircuitPhase == 11)
                            {
                                if (selCircuit2Phase > 0)
                                {
                                    selCircuit2Phase = 1;
                                }
                                else
                                {
                                    selCircuit2Phase++;
                                }
                            }
                            else
                            {
                                if (selCircuit2Phase > 4)
                                {
                                    selCircuit2Phase = 1;
                                }
                                else
                                {
                                    selCircuit2Phase++;
                                }
                            }
                            break;
                        // Full: forward matches BackerDemo; Shift steps back, with 0 or 1 wrapping
                        // to 5.
                        case GameType.Full:
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                if (selCircuitPhase == 11)
                                {
                                    if (selCircuit2Phase > 0)
                                    {
                                        selCircuit2Phase = 1;
                                    }
                                    else
                                    {
                                        selCircuit2Phase++;
                                    }
                                }
                                else
                                {
                                    if (selCircuit2Phase < 2)
                                    {
                                        selCircuit2Phase = 5;
                                    }
                                    else
                                    {
                                        selCircuit2Phase--;
                                    }
                                }
                            }
                            else
                            {
                                if (selCircuitPhase == 11)
                                {
                                    if (selCircuit2Phase > 0)
                                    {
                                        selCircuit2Phase = 1;
                                    }
                                    else
                                    {
                                        selCircuit2Phase++;
                                    }
                                }
                                else
                                {
                                    if (selCircuit2Phase > 4)
                                    {
                                        selCircuit2Phase = 1;
                                    }
                                    else
                                    {
                                        selCircuit2Phase++;
                                    }
                                }
                            }
                            break;
                    }
                    // Global track number with five per nation: nation 3, track 2 gives (3-1)*5+2
                    // = 12, and nation 11, track 1 gives 51. It is written only after a Tab, so it
                    // matches the index just chosen.
                    TrackCarType.instance.trackNum = ((selCircuitPhase - 1) * 5 + selCircuit2Phase);
                    TrackCarType.instance.trackNat = selCircuitPhase;
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                {
                    // Track 0 is the prompt and cannot be confirmed.
                    if (selCircuit2Phase != 0)
                    {
                        GoPhase(Phase.ConfirmCircuit);
                    }
                }
                break;

            // The description runs as one coroutine that returns to ConfirmCircuit by itself; this
            // state reads no input.
            case Phase.CircuitDescription:
                if (!said)
                {                    
                    StartCoroutine(CircuitDescription());
                }
                break;

            case Phase.ConfirmCircuit:
                // Two sub-states toggled by Tab: confirm, or offer the description. Tournaments
                // only confirm the nation, so Tab does nothing in that mode.
                if (!circuitDesc)
                {
                    if (!said)
                    {
                        if(tournamentMode)
                        {
                            object[] parameters = { "confirm_nation", 2 };
                            StartCoroutine("SayClip", parameters);
                        }
                        else
                        {
                            object[] parameters = { "confirm_circuit", 3 };
                            StartCoroutine("SayClip", parameters);
                        }
                    }

                    if (!tournamentMode)
                    {
                        if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                        {
                            said = false;
                            circuitDesc = true;
                        }
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                    {
                        GoPhase(Phase.SelVehiclePhase);
                    }
                }
                else
                {
                    if (!said)
                    {
                        object[] parameters = { "description", 2 };
                        StartCoroutine("SayClip", parameters);
                    }

                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        said = false;
                        circuitDesc = false;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                    {
                        GoPhase(Phase.CircuitDescription);
                    }
                }
                // Escape drops every selection and returns to the nation prompt.
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    vehiclePhase = 0;
                    selCircuitPhase = 0;
                    selCircuit2Phase = 0;
                    GoPhase(Phase.SelCircuitPhase);
                }
                break;

            // Vehicle browsing; SayCarName speaks vehicle followed by the index, and index 0 is
            // the prompt.
            case Phase.SelVehiclePhase:
                if (!said)
                {
                    StartCoroutine("SayCarName");
                }
                // Championships came straight from their sub-menu, so Escape goes back there;
                // otherwise it goes back to circuit confirmation.
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    if (championshipMode)
                    {
                        GoPhase(Phase.ChampionshipPhase);
                    }
                    else
                    {
                        GoPhase(Phase.ConfirmCircuit);
                    }
                }
                if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                {
                    said = false;
                    switch (gameType)
                    {
                        case GameType.Demo:
                            if (vehiclePhase > 0)
                            {
                                vehiclePhase = 1;
                            }
                            else
                            {
                                vehiclePhase++;
                            }
                            break;
                        // BackerDemo order is 1, 2, 9, 10, 11, 1. From 2, the jump to 8 is
                        // followed by the increment in the same pass, because the two tests are
                        // not chained with else.
                        case GameType.BackerDemo:
                            if (vehiclePhase == 2)
                            {
                                vehiclePhase = 8;
                            }
                            if (vehiclePhase > 10)
                            {
                                vehiclePhase = 1;
                            }
                            else
                            {
                                vehiclePhase++;
                            }
                            break;
                        // Full: 1 to 11 forward, Shift steps backward, and 0 or 1 wraps to 11.
                        case GameType.Full:
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                if (vehiclePhase < 2)
                                {
                                    vehiclePhase = 11;
                                }
                                else
                                {
                                    vehiclePhase--;
                                }
                            }
                            else
                            {
                                if (vehiclePhase > 10)
                                {
                                    vehiclePhase = 1;
                                }
                                else
                                {
                                    vehiclePhase++;
                                }
                            }
                            break;
                    }
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                {
                    // Vehicle 0 is the prompt and cannot be confirmed.
                    if (vehiclePhase != 0)
                    {
                        GoPhase(Phase.MotorSound);
                    }
                }
                // Written every frame, so it is -1 while the prompt is spoken.
                TrackCarType.instance.carNum = (vehiclePhase - 1);
                break;

            case Phase.VehicleDescription:
                if (!said)
                {
                    StartCoroutine("VehicleDescription");
                }
                break;

            case Phase.MotorSound:
                // The engine preview runs until the rumble coroutine sets waitForMotorSound. It starts
                // once: the coroutine sets engineDecreasePitch, and ConfirmVehicle clears it.
                if (!engineDecreasePitch)
                {
                    StartCoroutine("VehicleMotorRumble");
                }

                if (waitForMotorSound)
                {
                    GoPhase(Phase.ConfirmVehicle);
                }
                break;

            case Phase.ConfirmVehicle:
                // Clearing engineDecreasePitch lets Update restore pitch and volume, and clearing
                // waitForMotorSound leaves MotorSound ready for the next preview.
                engineDecreasePitch = false;
                waitForMotorSound = false;
                // Same two sub-states as ConfirmCircuit, toggled by vehicleDesc.
                if (!vehicleDesc)
                {
                    if (!said)
                    {
                        object[] parameters = { "confirm_vehicle", 2 };
                        StartCoroutine("SayClip", parameters);
                    }

                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        said = false;
                        vehicleDesc = true;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                    {
                        GoPhase(Phase.StartRace);
                    }
                }
                else
                {
                    if (!said)
                    {
                        object[] parameters = { "description", 2 };
                        StartCoroutine("SayClip", parameters);
                    }

                    if (Input.GetKeyDown(KeyCode.Tab) || lastTapNum == 1)
                    {
                        said = false;
                        vehicleDesc = false;
                    }
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                    {
                        GoPhase(Phase.VehicleDescription);
                    }
                }
                // Escape returns to the vehicle prompt.
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    vehiclePhase = 0;
                    GoPhase(Phase.SelVehiclePhase);
                }
                break;

            case Phase.StartRace:
                if (!said)
                {
                    // The start prompt depends on the mode, and at most one mode is set from the
                    // main menu.
                    if(tournamentMode)
                    {
                        object[] parameters = { "start_tournament", 5 };
                        StartCoroutine("SayClip", parameters);
                    }
                    else if(championshipMode)
                    {
                        // newChampionship tells a fresh start from a resume, and each gets its own
                        // clip.
                        if(newChampionship)
                        {
                            object[] parameters = { "start_championship", 3 };
                            StartCoroutine("SayClip", parameters);
                        }
                        else
                        {
                            object[] parameters = { "resume_championship_start", 2 };
                            StartCoroutine("SayClip", parameters);
                        }
                    }
                    else
                    {
                        object[] parameters = { "start_race", 2 };
                        StartCoroutine("SayClip", parameters);
                    }
                }

                // Select runs the stereo check before the race can start.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                {
                    GoPhase(Phase.ChannelCheck);
                }
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    GoPhase(Phase.ConfirmVehicle);
                }
                break;

            // ChannelCheck plays left, then right, and moves to ReadyToStart by itself.
            case Phase.ChannelCheck:
                if (!said)
                {
                    StartCoroutine(ChannelCheck());
                }
                break;

            case Phase.ReadyToStart:
                if (!said)
                {
                    if (tournamentMode)
                    {
                        object[] parameters = { "start_tournament_ready", 2 };
                        StartCoroutine("SayClip", parameters);
                    }
                    else if(championshipMode)
                    {
                        if (newChampionship)
                        {
                            object[] parameters = { "start_championship_ready", 3 };
                            StartCoroutine("SayClip", parameters);
                        }
                        else
                        {
                            object[] parameters = { "resume_championship_ready", 2 };
                            StartCoroutine("SayClip", parameters);
                        }
                    }
                    else
                    {
                        object[] parameters = { "start_ready", 3 };
                        StartCoroutine("SayClip", parameters);
                    }
                }

                // Escape steps back to the start prompt.
                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    GoPhase(Phase.StartRace);
                }
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || lastTapNum == 2)
                {
                    GoPhase(Phase.GoToLevel);
                }
                break;

            case Phase.GoToLevel:
                // This state runs every frame until the Loading scene replaces this one, so the
                // PlayerPrefs writes repeat with the same values on each frame.
                if(tournamentMode)
                {
                    if(newTournament)
                    {
                        // A new tournament covers the five tracks of the chosen nation: nation 2
                        // starts at track 6 with goal 10.
                        PlayerPrefs.SetInt("tournamentTrack", (selCircuitPhase - 1) * 5 + 1);
                        PlayerPrefs.SetInt("tournamentNation", selCircuitPhase);
                        PlayerPrefs.SetInt("tournamentTrackGoal", (selCircuitPhase - 1) * 5 + 5);
                        PlayerPrefs.SetInt("tournamentFinalScore", 0);
                        TrackCarType.instance.trackNat = PlayerPrefs.GetInt("tournamentNation", 1);
                        TrackCarType.instance.trackNum = PlayerPrefs.GetInt("tournamentTrack", 1);
                    }
                    else
                    {
                        TrackCarType.instance.trackNat = PlayerPrefs.GetInt("tournamentNation", 1);
                        TrackCarType.instance.trackNum = PlayerPrefs.GetInt("tournamentTrack", 1);
                    }
                }

                if (championshipMode)
                {
                    // A new championship saves the chosen car and starts at nation 1, track 1; a
                    // resumed one restores car, nation and track.
                    if (newChampionship)
                    {
                        // carNum is vehiclePhase minus one, the value a resume adds one back to.
                        PlayerPrefs.SetInt("championshipCar", TrackCarType.instance.carNum);
                        PlayerPrefs.SetInt("championshipTrack", 1);
                        PlayerPrefs.SetInt("championshipNation", 1);
                        PlayerPrefs.SetInt("championshipFinalScore", 0);
                        TrackCarType.instance.trackNat = PlayerPrefs.GetInt("championshipNation", 1);
                        TrackCarType.instance.trackNum = PlayerPrefs.GetInt("championshipTrack", 1);
                    }
                    else
                    {
                        TrackCarType.instance.carNum = PlayerPrefs.GetInt("championshipCar", 0);
                        TrackCarType.instance.trackNat = PlayerPrefs.GetInt("championshipNation", 1);
                        TrackCarType.instance.trackNum = PlayerPrefs.GetInt("championshipTrack", 1);
                    }
                }

                // The SayClip call for the loading clip loads the Loading scene after the clip
                // ends.
                if (!said)
                {
                    object[] parameters = { "loading", 2 };
                    StartCoroutine("SayClip", parameters);
                }
                break;

            // Long instruction clip with no variants; the menu returns when it ends or on Escape.
            case Phase.Instructions:
                if (!said)
                {
                    object[] parameters = { "instructions", 0 };
                    StartCoroutine("SayClip", parameters);
                }

                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                // SayClip runs synchronously up to its first wait inside StartCoroutine, so its
                // Play call comes before this check in the same frame.
                if(!GetComponent<AudioSource>().isPlaying)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                break;

            case Phase.BuyGame:
                // Opens a web page, then returns to the main menu in the same frame.
                Application.OpenURL("http://www.studio.example/audiogame/audiorallyracing.html?lang=ita");
                mainPhase = MainPhase.SingleRace;
                GoPhaseFix(Phase.MainPhase);
                break;

            // Builds other than Full come here for tournament and championship; the locked notice
            // plays, and the menu returns when it ends or on Escape.
            case Phase.TournamentDemo:
                if (!said)
                {
                    object[] parameters = { "locked", 2 };
                    StartCoroutine("SayClip", parameters);
                }

                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                break;

            // Credits text clip; returns to the main menu the same way as Instructions.
            case Phase.Credits:
                if (!said)
                {
                    object[] parameters = { "credits_text", 0 };
                    StartCoroutine("SayClip", parameters);
                }

                if (Input.GetKeyDown(KeyCode.Escape) || lastTapNum == 3)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    mainPhase = MainPhase.SingleRace;
                    GoPhaseFix(Phase.MainPhase);
                }
                break;
        }

        // Consumes the tap, so a count from CheckTaps acts in one Update pass only.
        lastTapNum = 0;
    }


#region COROUTINES
    /// <summary>
    /// Plays an intro clip; parameters are the clip name, the phase to go to and the English
    /// variant count. English names get a random suffix from 0 to count minus one (count 2 gives
    /// voiceover_0 or voiceover_1), except menu_instructions_mob; Italian uses the bare name. After
    /// the clip length plus pauseAmount it sets phase and clears said, unless GoNext has already
    /// stopped it.
    /// </summary>
    IEnumerator SayClipAndGoNext(object[] parameters)
    {
        string clipName = (string)parameters[0];
        Phase nextPhase = (Phase)parameters[1];
        said = true;
        AudioClip clip;

        if (language == Language.English)
        {
            if ((int)parameters[2] != 0)
            {
                if (clipName != "menu_instructions_mob")
                {
                    clip = Resources.Load("Sfx" + langFolder + "/Menu/" + clipName + "_" + UnityEngine.Random.Range(0, (int)parameters[2])) as AudioClip;
                }
                else
                {
                    clip = Resources.Load("Sfx" + langFolder + "/Menu/" + clipName) as AudioClip;
                }
            }
            else
            {
                clip = Resources.Load("Sfx" + langFolder + "/Menu/" + clipName) as AudioClip;
            }
        }
        else
        {
            clip = Resources.Load("Sfx" + langFolder + "/Menu/" + parameters[0]) as AudioClip;
        }

        GetComponent<AudioSource>().clip = clip;

        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }

        // Waits the clip length plus pauseAmount, so a 2 s clip gives 2.5 s.
        yield return new WaitForSeconds(clip.length + pauseAmount);

        phase = nextPhase;
        said = false;
        yield return null;
    }

    /// <summary>
    /// Speaks one menu clip from a name and an English variant count, where 0 means no suffix:
    /// single_race with 3 loads one of single_race_0 to single_race_2. said is set first so Update
    /// does not restart it, and it stays true after the clip, so a state speaks once until a helper
    /// clears it.
    /// </summary>
    IEnumerator SayClip(object[] parameters)
    {
        said = true;
        AudioClip clip;
        if (language == Language.English)
        {
            if ((int)parameters[1] != 0)
            {
                clip = Resources.Load("Sfx" + langFolder + "/Menu/" + parameters[0] + "_" + UnityEngine.Random.Range(0, (int)parameters[1])) as AudioClip;
            }
            else
            {
                clip = Resources.Load("Sfx" + langFolder + "/Menu/" + parameters[0]) as AudioClip;
            }
        }
        else
        {
            clip = Resources.Load("Sfx" + langFolder + "/Menu/" + parameters[0]) as AudioClip;
        }

        GetComponent<AudioSource>().clip = clip;

        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }

        yield return new WaitForSeconds(clip.length + pauseAmount);

        // Only the loading clip loads a scene, so a stopped or ordinary SayClip never changes the
        // scene.
        if (parameters[0].ToString() == "loading")
        {
            Application.LoadLevel("Loading");
        }

        yield return null;
    }

    /// <summary>
    /// Speaks vehicle followed by vehiclePhase in either language with no variants, and leaves said
    /// true after the clip so it is not repeated.
    /// </summary>
    IEnumerator SayCarName()
    {
        said = true;
        AudioClip clip = Resources.Load("Sfx" + langFolder + "/Menu/vehicle" + vehiclePhase) as AudioClip;
        GetComponent<AudioSource>().clip = clip;

        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }

        yield return new WaitForSeconds(clip.length + pauseAmount);

        yield return null;
    }

    //GO NEXT/TO PHASE
    void GoNext()
    {
        // Every transition helper first stops the clip coroutines started by name, so a late one
        // cannot change phase or said afterwards, and then clears said so the target speaks.
        StopCoroutines();
        said = false;
        phase = nextPhase;
    }

    /// <summary>
    /// Moves focus within the main menu; the parameter hides the phase field, so only mainPhase
    /// changes.
    /// </summary>
    void GoNextMain(MainPhase phase)
    {
        StopCoroutines();
        said = false;
        mainPhase = phase;
    }

    /// <summary>
    /// Moves focus inside the tournament sub-menu.
    /// </summary>
    void GoNextTournament(TournamentPhase phase)
    {
        StopCoroutines();
        said = false;
        tournamentPhase = phase;
    }

    /// <summary>
    /// Moves focus inside the championship sub-menu.
    /// </summary>
    void GoNextChampionship(ChampionshipPhase phase)
    {
        StopCoroutines();
        said = false;
        championshipPhase = phase;
    }

    /// <summary>
    /// Changes the top-level state; the target speaks on its next Update.
    /// </summary>
    void GoPhase(Phase _phase)
    {
        StopCoroutines();
        said = false;
        phase = _phase;
    }

    /// <summary>
    /// Announces the single race item at once and marks it as said. StartCoroutine runs SayClip up
    /// to its first wait, so the clip is loaded and playing before StopCoroutines ends the
    /// coroutine. Callers set mainPhase to SingleRace first, so MainPhase does not speak the item
    /// again.
    /// </summary>
    void GoPhaseFix(Phase _phase)
    {
        object[] parameters = { "single_race", 3 };
        StartCoroutine("SayClip", parameters);

        StopCoroutines();
        said = true;
        phase = _phase;
    }

    /// <summary>
    /// Same pattern with the new tournament clip, used when returning to the tournament menu
    /// focused on New.
    /// </summary>
    void GoPhaseFixTournament(Phase _phase)
    {
        object[] parameters = { "new_tournament", 3 };
        StartCoroutine("SayClip", parameters);

        StopCoroutines();
        said = true;
        phase = _phase;
    }

    /// <summary>
    /// Same pattern with the nation prompt clip Circuits/0, which has no variants.
    /// </summary>
    void GoPhaseFixCircuit(Phase _phase)
    {
        object[] parameters = { "Circuits/0", 0 };
        StartCoroutine("SayClip", parameters);

        StopCoroutines();
        said = true;
        phase = _phase;
    }

    /// <summary>
    /// Reads the track file through TrackLoader.instance and speaks three label and value pairs:
    /// length, ground level and mud. sayPauseAmount follows each label and pauseAmount each value,
    /// and unknown values fall back to the medium or wet clips. It then clears said and circuitDesc
    /// and returns to ConfirmCircuit.
    /// </summary>
    IEnumerator CircuitDescription()
    {
        said = true;

        //Load track file data
        TrackLoader.instance.LoadFile();
        float clipLenght;

        if (language == Language.English)
        {
            clipLenght = SayType("CircuitType/track_length_" + UnityEngine.Random.Range(0, 2));
        }
        else
        {
            clipLenght = SayType("CircuitType/track_length");
        }
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);

        switch (TrackLoader.instance.trackLenght)
        {
            case "Long":
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/long_" + UnityEngine.Random.Range(0, 2));
                }
                else
                {
                    clipLenght = SayType("CircuitType/long");
                }
                break;
            case "Medium":
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/medium_" + UnityEngine.Random.Range(0, 2));
                }
                else
                {
                    clipLenght = SayType("CircuitType/medium");
                }
                break;
            case "Short":
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/short_" + UnityEngine.Random.Range(0, 2));
                }
                else
                {
                    clipLenght = SayType("CircuitType/short");
                }
                break;
            default:
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/medium_" + UnityEngine.Random.Range(0, 2));
                }
                else
                {
                    clipLenght = SayType("CircuitType/medium");
                }
                break;
        }
        yield return new WaitForSeconds(clipLenght + pauseAmount);

        if (language == Language.English)
        {
            clipLenght = SayType("CircuitType/ground_level_" + UnityEngine.Random.Range(0, 3));
        }
        else
        {
            clipLenght = SayType("CircuitType/ground_level");
        }
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);

        switch (TrackLoader.instance.trackGroundLevel)
        {
            case "Terrain2":
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/high_" + UnityEngine.Random.Range(0, 3));
                }
                else
                {
                    clipLenght = SayType("CircuitType/high");
                }
                break;
            // Terrain1 reuses the same medium clips as the length value.
            case "Terrain1":
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/medium_" + UnityEngine.Random.Range(0, 2));
                }
                else
                {
                    clipLenght = SayType("CircuitType/medium");
                }
                break;
            case "Terrain0":
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/plain_" + UnityEngine.Random.Range(0, 3));
                }
                else
                {
                    clipLenght = SayType("CircuitType/plain");
                }
                break;
            default:
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/medium_" + UnityEngine.Random.Range(0, 2));
                }
                else
                {
                    clipLenght = SayType("CircuitType/medium");
                }
                break;
        }
        yield return new WaitForSeconds(clipLenght + pauseAmount);

        if (language == Language.English)
        {
            // Random.Range(0, 1) always returns 0, so only mud_presence_0 is used.
            clipLenght = SayType("CircuitType/mud_presence_" + UnityEngine.Random.Range(0, 1));
        }
        else
        {
            clipLenght = SayType("CircuitType/mud_presence");
        }
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);

        switch (TrackLoader.instance.trackMudPresence)
        {
            case "Mud2":
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/lot_mud_" + UnityEngine.Random.Range(0, 2));
                }
                else
                {
                    clipLenght = SayType("CircuitType/lot_mud");
                }
                break;
            case "Mud1":
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/wet_" + UnityEngine.Random.Range(0, 3));
                }
                else
                {
                    clipLenght = SayType("CircuitType/wet");
                }
                break;
            case "Mud0":
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/dry_" + UnityEngine.Random.Range(0, 2));
                }
                else
                {
                    clipLenght = SayType("CircuitType/dry");
                }
                break;
            default:
                if (language == Language.English)
                {
                    clipLenght = SayType("CircuitType/wet_" + UnityEngine.Random.Range(0, 3));
                }
                else
                {
                    clipLenght = SayType("CircuitType/wet");
                }
                break;
        }
        yield return new WaitForSeconds(clipLenght + pauseAmount);

        said = false;
        circuitDesc = false;
        phase = Phase.ConfirmCircuit;

        yield return null;
    }

    /// <summary>
    /// Speaks the top speed, acceleration and maneuverability of the browsed vehicle, reading the
    /// CarLoader.instance arrays at vehiclePhase minus one. Each array entry is used as the clip
    /// name, with a suffix from 0 to 2 in English. Pauses match CircuitDescription, and it returns
    /// to ConfirmVehicle with vehicleDesc cleared.
    /// </summary>
    IEnumerator VehicleDescription()
    {
        said = true;
        float clipLenght;

        if (language == Language.English)
        {
            clipLenght = SayType("VehicleType/top_speed_" + UnityEngine.Random.Range(0, 2));
        }
        else
        {
            clipLenght = SayType("VehicleType/top_speed");
        }
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);
        if (language == Language.English)
        {
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carTopSpeed[vehiclePhase - 1] + "_" + UnityEngine.Random.Range(0, 3));
        }
        else
        {
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carTopSpeed[vehiclePhase - 1]);
        }
        yield return new WaitForSeconds(clipLenght + pauseAmount);

        if (language == Language.English)
        {
            clipLenght = SayType("VehicleType/acceleration_" + UnityEngine.Random.Range(0, 3));
        }
        else
        {
            clipLenght = SayType("VehicleType/acceleration");
        }
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);
        if (language == Language.English)
        {
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carAcceleration[vehiclePhase - 1] + "_" + UnityEngine.Random.Range(0, 3));
        }
        else
        {
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carAcceleration[vehiclePhase - 1]);
        }
        yield return new WaitForSeconds(clipLenght + pauseAmount);

        if (language == Language.English)
        {
            clipLenght = SayType("VehicleType/maneuverability_" + UnityEngine.Random.Range(0, 3));
        }
        else
        {
            clipLenght = SayType("VehicleType/maneuverability");
        }
        yield return new WaitForSeconds(clipLenght + sayPauseAmount);
        if (language == Language.English)
        {
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carManeuverability[vehiclePhase - 1] + "_" + UnityEngine.Random.Range(0, 3));
        }
        else
        {
            clipLenght = SayType("VehicleType/" + CarLoader.instance.carManeuverability[vehiclePhase - 1]);
        }
        yield return new WaitForSeconds(clipLenght + pauseAmount);

        said = false;
        vehicleDesc = false;
        phase = Phase.ConfirmVehicle;

        yield return null;
    }

    /// <summary>
    /// Sets engineDecreasePitch at once, so Update ramps the sound and the MotorSound state does
    /// not start the preview twice. It plays the engine clip for a fixed 2.5 seconds, clears the
    /// clip, waits sayPauseAmount and then sets waitForMotorSound so Update moves on to
    /// ConfirmVehicle.
    /// </summary>
    IEnumerator VehicleMotorRumble()
    {
        said = true;
        engineDecreasePitch = true;
        float clipLenght;

        // Engine clips are indexed from 0, so vehicle 1 plays engine0.
        clipLenght = MotorSound("engine" + (vehiclePhase - 1));

        yield return new WaitForSeconds(clipLenght);

        // Clearing the clip ends the engine sound after the fixed preview time.
        GetComponent<AudioSource>().clip = null;

        said = false;

        yield return new WaitForSeconds(sayPauseAmount);
        waitForMotorSound = true;

        yield return null;
    }

    /// <summary>
    /// Loads a clip from the language's Menu folder, starts it if the source is idle and returns
    /// its length so callers can wait for it.
    /// </summary>
    float SayType(string type)
    {
        AudioClip clip = Resources.Load("Sfx" + langFolder + "/Menu/" + type) as AudioClip;
        GetComponent<AudioSource>().clip = clip;

        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }

        return clip.length;
    }

    /// <summary>
    /// Starts an engine clip from CarSfx, which has no language folder, and returns a fixed 2.5
    /// seconds instead of the clip length, so that value sets how long the preview lasts.
    /// </summary>
    float MotorSound(string type)
    {
        float clipLenght = 2.5f;
        AudioClip clip = Resources.Load("CarSfx/" + type) as AudioClip;
        GetComponent<AudioSource>().clip = clip;

        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }       

        return clipLenght;
    }

    /// <summary>
    /// Plays the left channel label and a beep panned fully left, then the same pair panned right,
    /// waiting each clip's length, with pauseAmount added after the last one.
    /// </summary>
    IEnumerator ChannelCheck()
    {
        said = true;
        yield return new WaitForSeconds(SayWordPan("Menu/left_channel", -1));
        yield return new WaitForSeconds(SayWordPan("beep", -1));
        yield return new WaitForSeconds(SayWordPan("Menu/right_channel", 1));
        yield return new WaitForSeconds(SayWordPan("beep", 1) + pauseAmount);

        // Pan is reset so later menu speech is centred.
        GetComponent<AudioSource>().panStereo = 0;

        GoPhase(Phase.ReadyToStart);

        yield return null;
    }

    /// <summary>
    /// Loads from the root of the language Sfx folder, so callers add the Menu subfolder
    /// themselves. Unlike SayType it calls Play every time, restarting the source, and it skips
    /// Play when GameManager.debugDisableVoices is set.
    /// </summary>
    float SayWordPan(string word, float pan)
    {
        AudioClip clip = Resources.Load("Sfx" + langFolder + "/" + word) as AudioClip;
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().panStereo = pan;

        if (!GameManager.debugDisableVoices)
        {
            GetComponent<AudioSource>().Play();
        }

        return clip.length;
}

    #endregion

    void Awake()
    {
        // Caps the frame rate at 60 before any menu logic runs.
        Application.targetFrameRate = 60;

        if(debugDisableVoices)
        {
            GetComponent<AudioSource>().mute = true;
        }

        // Saved flags are ints where 1 means a tournament is in progress and anything else means
        // none.
        if (PlayerPrefs.GetInt("inTournament", 0) == 1)
        {
            inTournament = true;
        }
        else
        {
            inTournament = false;
        }

        // Same rule for a saved championship.
        if (PlayerPrefs.GetInt("inChampionship", 0) == 1)
        {
            inChampionship = true;
        }
        else
        {
            inChampionship = false;
        }

        // On any platform other than the macOS editor isMobile starts as false; iPhone then sets
        // it to true, and in the macOS editor the inspector value is kept.
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            isMobile = false;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            isMobile = true;
        }

        // Published last, after the saved progress has been loaded.
        instance = this;
    }

    /// <summary>
    /// Stops the coroutines that were started by name. CircuitDescription and ChannelCheck are
    /// started from an enumerator, and their states read no input, so they run to their end.
    /// </summary>
    void StopCoroutines()
    {
        StopCoroutine("SayClipAndGoNext");
        StopCoroutine("SayClip");
        StopCoroutine("SayCarName");
        StopCoroutine("VehicleDescription");
        StopCoroutine("VehicleMotorRumble");
        StopCoroutine("ChannelCheck");
    }
}
