/*
 * Tracks which drivers count in the race standings, runs the start countdown, and ranks the
 * drivers every frame. Awake registers the singleton and clears canRace. Start builds the two
 * countdown audio sources, finds the camera and launches the StartRaceCounter coroutine. That
 * coroutine waits for the camera, counts, sets canRace and stamps each driver's start time. Update
 * sorts OpponentsVar with a comparer chosen by the manager's race mode, then writes 1-based
 * racePosition values and raises position events. It also moves the lap and wrong-way
 * subscriptions to whichever car is current. The static Initialize restarts everything by stopping
 * coroutines and rerunning Awake and Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// Main class controller of the race, it is in charge of positioning all racers, restarting the race if requested
// and running the 3,2,1 counter at the start of the race.
public class IRDSStatistics : MonoBehaviour {

    // All statistics related GUI are now located at IRDSStatsGUI

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool playerStats = false, position = false, lap = false, lapTimes = false, miniMaps = false;
    // variables for the starting counter sounds
    public AudioClip StartRace, StartRace2;

    /// <summary>
    /// Created in Start only while null, so a restart through Initialize reuses these two sources
    /// instead of adding new child objects.
    /// </summary>
    private AudioSource startRaceSource, startRace2Source;

    /// <summary>
    /// The true argument makes any code that touches this member a compile error, not a warning.
    /// The same holds for every later member whose Obsolete attribute passes true.
    /// </summary>
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Font statsFonts;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public int statsFontSize;

    /// <summary>
    /// Static, so it is one lap count shared by every reader, not a per-instance setting.
    /// </summary>
    public static int totalLaps = 5;

    /// <summary>
    /// startTime1 is reset to Time.time in Start and again in StartTheRace.
    /// </summary>
    public static float startTime1 = 0.0f, ellapsedT = 0.0f;
    /// <summary>
    /// False from Awake until the countdown coroutine sets it true. Static, so other scripts read
    /// it through GetCanRace without an instance.
    /// </summary>
    public static bool canRace = false;
    /// <summary>
    /// Time.time at the moment the countdown finishes. Each driver in OpponentsVar receives it
    /// through SetStartTime.
    /// </summary>
    public static float raceStartTime = 0;

    /// <summary>
    /// Written in UpdateDriversPositions when the flag holder's rank changes.
    /// </summary>
    public static int racePositionFlag = 0;//only used in Capture The Flag

    /// <summary>
    /// The car the player is following. Update compares it with lastCurrentCar to decide when to
    /// move event subscriptions.
    /// </summary>
    public static IRDSCarControllerAI CurrentCar;

    /// <summary>
    /// Replaced in Start by the first IRDSCarCamera found in the scene, so an Inspector value is
    /// overwritten on every start or restart.
    /// </summary>
    public IRDSCarCamera carCameraScript;

    /// <summary>
    /// Scratch fields. timeFormat overwrites hour, min, sec and fraction on each call and reads day
    /// as it stands.
    /// </summary>
    float startTime;
    int day, hour, min, sec, fraction;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    int sec3;

    /// <summary>
    /// Receives timeFormat's out result. The total-time string getters return it.
    /// </summary>
    string timeCounter;
    /// <summary>
    /// The drivers ranked by this class. Update sorts it in place, so its order is the current
    /// standings order after each ranking pass.
    /// </summary>
    private List<IRDSCarControllerAI> OpponentsVar = new List<IRDSCarControllerAI>();

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    float proportionalSize;

    [Obsolete("Not used anymore, you can access directly the static variable totalLaps", true)]
    public int totalLaps1 = 5;

    // 3D text lap
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    float screenWidth, screenHeight;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    float MscreenWidth, MscreenHeight;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    float SscreenWidth, SscreenHeight;

    // GUI logic control
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    bool GUIactivated;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Vector2 terrainSize;
    /// <summary>
    /// Not read or written by any method here.
    /// </summary>
    private int lastCount = 0;



    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    [SerializeField]
    public IRDSTextures[] newTextures;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    [SerializeField]
    public IRDSLabels[] newLabels;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool newLabAndTexturesInitialized = false;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool[] stickTogether;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Vector2 mapIconsOffset;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    [Serializable]
    public class IRDSLabels
    {
        public GUIText guitext;
        public Vector2 position = Vector2.zero;
        public int fontSize = 10;
        public Color color = Color.white;
        public bool stickTogether, displayCheckPointTimer, displayOnWrangway, displayLastManTimer,
            displaySpeedTrap;
        public IRDSCarGUI.DigitalOdometerType DisplaySpeed;
        public bool active = true;
    }
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    [Serializable]
    public class IRDSTextures
    {
        public GUITexture guiTexture;
        public float width = 200;
        public float height = 200;
        public float OffSetX, OffSetY;
        public bool stickTogether, useForInGameStandings, useForFinalStandings, displayOnWrangway;
        public bool active = true, oldPosition = true;
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float statsEndOffSetX;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float statsEndOffSetY;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showDriverNameEndStats;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showCarNameEndStats = false;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showDriverLapTimeEndStats = false;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showDriverLapsEndStats = false;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showDriverTotalTimeEndStats;

    // Needs to be higer than x lof of StatsFontSize to see them side by side.
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public int statsEndLineSpace;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public int statsLineSpace;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Font statsEndFonts;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public int statsEndFontSize;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Color statsEndColor;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Color statsEndHighlightColor;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool lineMinimap = false;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool verticalMinimap = false;

    // Delegates
    public delegate void OnRaceStart();

    /// <summary>
    /// Raised once, right after canRace becomes true and every driver has its start time.
    /// </summary>
    public event OnRaceStart onRaceStart;

    public delegate void OnCurrentCarLapCompleted(int currentLap);

    /// <summary>
    /// Raised with the current car's lap. It fires on the car's own lap event and once whenever the
    /// followed car changes.
    /// </summary>
    public event OnCurrentCarLapCompleted onCurrentCarLapCompleted;

    public delegate void OnCurrentCarWrongWay(bool wrongWay);

    public event OnCurrentCarWrongWay onCurrentCarWrongWay;

    public delegate void OnCurrentCarPositionChange(int newPosition);

    public event OnCurrentCarPositionChange onCurrentCarPositionChange;

    public delegate void OnStartingInitialCount();

    /// <summary>
    /// Raised once the camera has left the initial view and free mode, before any count is sent.
    /// </summary>
    public event OnStartingInitialCount onStartingInitialCount;

    public delegate void OnInitialCounting(int count);

    /// <summary>
    /// Receives 1, 2, 3 up to startCounterTime in ascending order, one per second, and then -1 one
    /// second after the race starts.
    /// </summary>
    public event OnInitialCounting onInitialCounting;

    public delegate void OnRacePositionChanged(int oldRacePosition, int newRacePosition);

    /// <summary>
    /// Raised per car whose rank moved, with that car's old and new 1-based rank.
    /// </summary>
    public event OnRacePositionChanged onRacePositionChanged;

    public delegate void OnRacePositionChangedAnyCar();

    /// <summary>
    /// Raised at most once per ranking pass, after all per-car changes have been applied.
    /// </summary>
    public event OnRacePositionChangedAnyCar onRacePositionChangedAnyCar;

    public delegate void OnRaceRestarted();
    /// <summary>
    /// Static, unlike the other events, so subscribers can attach without an instance. It is raised
    /// from the static Initialize.
    /// </summary>
    public static event OnRaceRestarted onRaceRestarted;

    public delegate void OnCurrentCarChanged();

    public event OnCurrentCarChanged onCurrentCarChanged;


    // Used to display on game (row) the match statistics.
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public StringBuilder displayedText;

    /// <summary>
    /// Assigned from IRDSManager.instance in Awake. The comparer reads its race mode and the
    /// restart path refills its driver list.
    /// </summary>
    public IRDSManager manager;

    // use this one to get the current car.
    public static IRDSCarControllerAI GetCurrentCar() { return CurrentCar; }

    /// <summary>
    /// Only swaps the reference. On a later Update where the camera has a target, events are
    /// unhooked from the old car and hooked to this one.
    /// </summary>
    public static void SetCurrentCar(IRDSCarControllerAI car)
    {
        CurrentCar = car;
    }


    public IRDSCarCamera GetCarCamera()
    {
        return carCameraScript;
    }


    public static bool GetCanRace()
    {
        return canRace;
    }

    /// <summary>
    /// Setting true while the countdown waits for a manual start ends its loop with no onRaceStart
    /// and no driver start times.
    /// </summary>
    public static void SetCanRace(bool flag)
    {
        canRace = flag;
    }

    [Obsolete("Not used anymore, you can access directly the static variable totalLaps", true)]
    public static int GetTotalLaps()
    {
        return totalLaps;
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showDriverSpeed, showDriverSpeedEndStats, showSpeedInKMH, showSpeedInKMHEndStats;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool enableEndRaceStandings;


    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool GetPlayerStatsActive()
    {
        return false;
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool GetPositionActive()
    {
        return false;
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool GetLapActive()
    {
        return false;
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool GetLapTimesActive()
    {
        return false;
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool GetMiniMapsActive()
    {
        return false;
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void SetPlayerStatsActive(bool active)
    {
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void SetPositionActive(bool active)
    {
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void SetLapActive(bool active)
    {
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void SetLapTimesActive(bool active)
    {
    }
    
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void SetMiniMapsActive(bool active)
    {
    }

    // Keeps AI cops out of the driver list.
    public bool dontAddCops = true;

    // Get from other scripts the list of drivers
    public IRDSCarControllerAI[] GetAllDrivers()
    {
        // Returns a copy, so callers can hold or change it without affecting the ranking.
        return OpponentsVar.ToArray();
    }
    public List<IRDSCarControllerAI> GetAllDriversList()
    {
        // Returns the live list that Update sorts in place. Its order and contents change under
        // the caller each frame.
        return OpponentsVar;
    }
    public void AddOpponent(IRDSCarControllerAI newOpp)
    {
        Debug.Log("AI->" + (newOpp != null));
        Debug.Log("OPPVar->" + (OpponentsVar != null));
        Debug.Log("CARINPUTS->" + (newOpp.GetComponent<IRDSCarControllInput>() != null));

        // Only cars with a drivetrain or external physics are ranked. A car already in the list is
        // not added twice. Unlike InitializeDriverList, cop cars are not filtered out here.
        if (newOpp.GetComponent<IRDSCarControllInput>().GetDrivetrain() || newOpp.isExternalCarPhysics)
        {
             if (!OpponentsVar.Contains(newOpp))
             {
                 OpponentsVar.Add(newOpp);
             }
        }
    }
    public bool RemoveOpponent(IRDSCarControllerAI Opp)
    {
        // Returns false when the car was not in the list.
        return OpponentsVar.Remove(Opp);
    }
    public int GetCarPosition(IRDSCarControllerAI carToFind)
    {
        // Reads the stored rank, which UpdateDriversPositions refreshes only while a current car
        // is set.
        return carToFind.racePosition;
    }

    /// <summary>
    /// The false argument makes use of this field a compiler warning, not an error.
    /// </summary>
    [Obsolete("This variable have been replaced with \"instance\" to use the same name convention on all singleton classes", false)]
    public static IRDSStatistics mainInstance;

    /// <summary>
    /// Lazily finds the first loaded instance when none is registered. Awake later overwrites
    /// _instance with itself, so the last object to run Awake wins.
    /// </summary>
    public static IRDSStatistics instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(IRDSStatistics)) as IRDSStatistics;
            }
            return _instance;
        }
    }

    private static IRDSStatistics _instance;

    public bool startRaceManually;

    /// <summary>
    /// Clearing startRaceManually lets the waiting StartRaceCounter loop go on to the timed count
    /// on its next pass. It expects this object to have a parent transform.
    /// </summary>
    public void StartTheRace()
    {
        startRaceManually = false;

        // Releases the camera found under the parent from forced and free modes.
        // StartRaceCounter's first loop waits until freeCamera is false.
        IRDSCarCamera cameraInstance = transform.parent.GetComponentInChildren<IRDSCarCamera>();
        if (cameraInstance != null)
        {
            cameraInstance.forceFreeCamera = false;
            cameraInstance.freeCamera = false;
        }
        startTime1 = Time.time;
    }

    /// <summary>
    /// Rebuilds the manager's driver list from every active IRDSCarControllerAI in the scene and
    /// calls Initialize on each car. It then restarts this class through Initialize, so _instance
    /// must already be set by Awake.
    /// </summary>
    public static void RestartRaceWithoutDestroyingCars()
    {
        IRDSCarControllerAI[] currentCars = FindObjectsOfType(typeof(IRDSCarControllerAI)) as IRDSCarControllerAI[];
        // This clears the manager's list, not this class's OpponentsVar. This class's list is left
        // as it is.
        _instance.manager.OpponentsVar.Clear();
        for (int i = 0; i < currentCars.Length; i++)
        {
            _instance.manager.OpponentsVar.Add(currentCars[i]);
            currentCars[i].Initialize();
        }
        IRDSStatistics.Initialize();
    }

    /// <summary>
    /// Destroys the whole root GameObject of each ranked car at once, not at frame end. It then
    /// empties the list so no destroyed entries stay in it.
    /// </summary>
    public static void DestroyAllCars()
    {
        foreach (IRDSCarControllerAI car in _instance.OpponentsVar)
        {
            DestroyImmediate(car.transform.root.gameObject);
        }
        _instance.OpponentsVar.Clear();
    }

    /// <summary>
    /// Restart sequence. Clearing the camera target first means the next Update sees a changed car
    /// only once a target is set again.
    /// </summary>
    public static void Initialize()
    {
        _instance.carCameraScript.target = null;
        _instance.carCameraScript.Initialize();

        // Stopping coroutines first prevents an earlier countdown from running alongside the new
        // one that Start launches.
        _instance.StopAllCoroutines();
        // Awake resets canRace to false and re-registers the singleton. Start then starts a fresh
        // countdown with the existing audio sources.
        _instance.Awake();
        _instance.Start();
        if(onRaceRestarted != null)
        {
            onRaceRestarted();
        }
    }
    void Awake()
    {
        // Each Awake overwrites the singleton, so the last instance to wake is the one the static
        // methods use.
        _instance = this;
        manager = IRDSManager.instance;

        canRace = false;
    }

    // Use this for initialization
    void Start()
    {
        // The null checks keep a restart from creating extra audio child objects.
        if (startRace2Source == null)
        {
            startRace2Source = CreateAudioSource(StartRace2, false, 1.0f, false);
        }

        if (startRaceSource == null)
        {
            startRaceSource = CreateAudioSource(StartRace, false, 1.0f, false);
        }

        // Linear rolloff combined with the 150000 maxDistance set in CreateAudioSource keeps the
        // countdown near full volume wherever the listener is.
        startRace2Source.rolloffMode = AudioRolloffMode.Linear;
        startRaceSource.rolloffMode = AudioRolloffMode.Linear;

        startTime = TimerStart();
        startTime1 = TimerStart();

        carCameraScript = FindObjectOfType(typeof(IRDSCarCamera)) as IRDSCarCamera;

        // StartRaceCounter runs across frames. canRace stays false until it finishes.
        StartCoroutine(StartRaceCounter());
    }

    /// <summary>
    /// Replaces OpponentsVar with a new list built from the manager's drivers, so any earlier
    /// reference from GetAllDriversList keeps the old list.
    /// </summary>
    public void InitializeDriverList()
    {
        OpponentsVar = new List<IRDSCarControllerAI>();
        if (_instance == null)
        {
            _instance = this;
        }
        foreach (IRDSCarControllerAI InitOppVar in IRDSManager.instance.OpponentsVar)
        {
            if (InitOppVar.GetCarInputs().GetDrivetrain() || InitOppVar.isExternalCarPhysics)
            {
                // Since && binds tighter than ||, a car is added when dontAddCops is off, when it
                // is not in cop mode, or when its inputs have carPilot set.
                if (!dontAddCops || (dontAddCops && !InitOppVar.copMode || InitOppVar.GetCarInputs().carPilot))
                {
                    if(!OpponentsVar.Contains(InitOppVar))
                    {
                        OpponentsVar.Add(InitOppVar);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the same gated ranking as a frame. It does nothing when time is paused, the initial
    /// view is on, or the camera is free.
    /// </summary>
    public static void ForceStandingsUpdate()
    {
        _instance.Update();
    }

    // Update is called once per frame, checks position, laps, etc.
    void Update()
    {
        // Marks the followed car's sound controller on every frame, whatever the gating below.
        if(CurrentCar != null && CurrentCar.GetCarInputs() != null && CurrentCar.GetCarInputs().soundController != null)
        {
            CurrentCar.GetCarInputs().soundController.currentCar = true;
        }
        // Ranking is skipped while paused, in the initial view and in free camera mode. During
        // those, positions and position events stay frozen.
        if (Time.timeScale != 0 && !IRDSCarCamera.initialView && !carCameraScript.freeCamera)
        {
            // List.Sort is not stable, so drivers that compare equal may swap order between
            // frames.
            OpponentsVar.Sort(compareOppPosition);
            if (CurrentCar != null)
            {
                // Ranking of all drivers happens inside GetPosition, so it runs only when a
                // current car is set.
                GetPosition();

                if (carCameraScript.target)
                {
                    // The hand-off happens only when the camera has a target. If CurrentCar
                    // changes while no target is set, the old car stays hooked until one is.
                    bool changed = lastCurrentCar != CurrentCar;
                    if (changed)
                    {
                        if (onCurrentCarChanged != null)
                        {
                            onCurrentCarChanged();
                        }
                        if (lastCurrentCar != null)
                        {
                            // Unhooking the previous car prevents its lap and wrong-way events
                            // from still reaching listeners as if it were current.
                            lastCurrentCar.onLapCompleted -= TriggerCurrentCarLapCompletedEvent;
                            lastCurrentCar.onWrongWay -= TriggerWrongWayEvent;
                        }
                        CurrentCar.onLapCompleted += TriggerCurrentCarLapCompletedEvent;
                        CurrentCar.onWrongWay += TriggerWrongWayEvent;
                        // Sends the new car's lap at once, so listeners update without waiting for
                        // its next lap.
                        TriggerCurrentCarLapCompletedEvent();

                        lastCurrentCar = CurrentCar;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Forwards the current car's wrong-way flag to onCurrentCarWrongWay.
    /// </summary>
    private void TriggerWrongWayEvent(bool wrongWay)
    {
        if (onCurrentCarWrongWay != null)
        {
            onCurrentCarWrongWay(wrongWay);
        }
    }

    /// <summary>
    /// Reads the lap from CurrentCar at call time instead of taking it from the car's event.
    /// </summary>
    private void TriggerCurrentCarLapCompletedEvent()
    {
        if (onCurrentCarLapCompleted != null)
        {
            onCurrentCarLapCompleted(CurrentCar.GetLap());
        }
    }

    // Starts the count down and plays the sounds for it.
    public int startCounterTime = 3;

    /// <summary>
    /// Waits for the camera, then repeats while canRace is false. When a manual start is requested
    /// it only yields a frame per pass until StartTheRace clears the flag.
    /// </summary>
    private IEnumerator StartRaceCounter()
    {
        while (IRDSCarCamera.initialView || carCameraScript.freeCamera)
        {
            yield return null;
        }
        if (onStartingInitialCount != null)
        {
            onStartingInitialCount();
        }

        while (!canRace)
        {
            if (!startRaceManually)
            {
                yield return new WaitForSeconds(1);

                // With startCounterTime 3, ticks 1, 2 and 3 each send the count and play the first
                // clip, then wait one second. With 0 or less, no ticks run.
                for (int i = 1; i < startCounterTime + 1; i++)
                {
                    if (onInitialCounting != null)
                    {
                        onInitialCounting(i);
                    }
                    startRaceSource.Play();
                    yield return new WaitForSeconds(1);
                }
                // The second clip is started only if it is not already playing.
                if (!startRace2Source.isPlaying)
                {
                    startRace2Source.Play();
                }
                canRace = true;
                raceStartTime = Time.time;
                // Every ranked driver gets the same start time, taken when canRace flips.
                foreach (IRDSCarControllerAI Car in OpponentsVar)
                {
                    Car.SetStartTime(raceStartTime);
                }

                if (onRaceStart != null)
                {
                    onRaceStart();
                }

                // After one more second, -1 tells listeners the count is over. The outer loop then
                // ends because canRace is true.
                yield return new WaitForSeconds(1);
                if (onInitialCounting != null)
                {
                    onInitialCounting(-1);
                }
            }
            yield return null;
        }
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void createMinimap()
    { }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void createNewTexturesAndLabels()
    {}

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void createLapTime()
    {}

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Vector2 lapTimeOffSet;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public String initialCounterFinalText;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public string laptimeText = "Lap time: ";

    /// <summary>
    /// The current car's rank from the last ranking pass. It keeps its old value while no current
    /// car is set.
    /// </summary>
    private int currentCarPosition;

    // Calculates and checks for last position, and triggers event if position has changed.
    void GetPosition()
    {
        // Ranks all drivers first, then compares the current car's rank before and after.
        // onCurrentCarPositionChange fires only on a real change.
        UpdateDriversPositions();
        int lastPosition = currentCarPosition;

        searchMyPosition();
        if (lastPosition != currentCarPosition)
        {
            if (onCurrentCarPositionChange != null)
            {
                onCurrentCarPositionChange(currentCarPosition);
            }
        }
    }

    // Returns the position of your car between all the other racers.
    public int GetCurrentCarPosition()
    {
        return currentCarPosition;
    }
    /// <summary>
    /// Returns 0 when no car is followed.
    /// </summary>
    public float GetCurrentCarTotalTime()
    {
        if (CurrentCar != null)
        {
            return CurrentCar.GetTotalTime();
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Formats the followed car's total time, or 0 when none is set. It goes through the shared
    /// timeCounter field.
    /// </summary>
    public string GetCurrentCarTotalTimeString()
    {
        if (CurrentCar != null)
        {
            timeFormat(CurrentCar.GetTotalTime(), out timeCounter);
            return timeCounter;
        }
        else
        {
            timeFormat(0, out timeCounter);
            return timeCounter;
        }
    }
    public bool GetCurrentCarEndRace()
    {
        // False when no car is followed.
        return CurrentCar != null ? CurrentCar.GetEndRace() : false;
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Vector2 positionPos;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Vector2 positionLabelPos;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public GUIText positionOBJ;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public GUIText positionLabelOBJ;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Font positionFonts;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public int positionFontSize;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Font positionLabelFonts;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public int positionLabelFontSize;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Color positionColor;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Color positionLabelColor;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void createPositionGUI()
    {
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Vector2 lapsPos;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Vector2 lapsLabelPos;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public GUIText lapsOBJ;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Color lapsColor;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public GUIText lapsLabelOBJ;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Color lapsLabelColor;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Font lapsFonts;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public int lapsFontSize;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Font lapsLabelFonts;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public int lapsLabelFontSize;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void createLapGUI()
    {
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public GUIText lapTime;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public int lapTimeFontSize;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Font latTimeFonts;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Color lapTimeColor;

    /// <summary>
    /// Ascending order means earlier in the list, so a negative result puts x ahead of y. Modes not
    /// named below use the default rule.
    /// </summary>
    int compareOppPosition(IRDSCarControllerAI x, IRDSCarControllerAI y)
    {
        switch (manager.raceModes)
        {
            // Two finished cars keep their stored racePosition order, so their final ranks stay
            // fixed. Otherwise cars are ordered by GetPosition.
            case IRDSManager.RaceModes.LastManStanding:
                if (x.GetEndRace() && y.GetEndRace())
                {
                    return x.racePosition.CompareTo(y.racePosition);
                }
                return x.GetPosition().CompareTo(y.GetPosition());
            // When both have zero points, GetPosition decides. Otherwise y is compared to x so
            // more points rank first: x 10 and y 4 gives 4.CompareTo(10) = -1, and x goes ahead.
            case IRDSManager.RaceModes.SpeedTrap:
                if(y.speedTrapPoints == 0 && x.speedTrapPoints == 0)//if they are equal by default now they will be sorted by distance and not based on racePosition. This will prevent cars overtaking in speed trap mode
                {
                    return x.GetPosition().CompareTo(y.GetPosition());
                }
                return y.speedTrapPoints.CompareTo(x.speedTrapPoints);
            // A finished car holding the flag goes ahead of the other car. x is checked first, so
            // when both qualify x is placed ahead.
            case IRDSManager.RaceModes.CaptureTheFlag:
                if (x.GetEndRace() && x.haveTheFlag)
                {
                    return -1;
                }
                if (y.GetEndRace() && y.haveTheFlag)
                {
                    return 1;
                }
                return x.GetPosition().CompareTo(y.GetPosition());
            // Two finished cars are ordered by lower total time. A finished car goes ahead of an
            // unfinished one. Otherwise GetPosition decides.
            default:
                if (x.GetEndRace() && y.GetEndRace())
                {
                    return x.GetTotalTime().CompareTo(y.GetTotalTime());
                }
                if (x.GetEndRace())
                {
                    return -1;
                }
                if (y.GetEndRace())
                {
                    return +1;
                }
                return x.GetPosition().CompareTo(y.GetPosition());
        }
    }

    /// <summary>
    /// Orders by ascending total time, lowest first.
    /// </summary>
    int compareOppTotalTime(IRDSCarControllerAI x, IRDSCarControllerAI y)
    {
        return x.GetTotalTime().CompareTo(y.GetTotalTime());
    }

    /// <summary>
    /// Writes each driver's sorted index plus one as its rank. Only drivers whose rank changed get
    /// events and updates. For example, a driver moving from index 2 to 1 goes from rank 3 to 2.
    /// </summary>
    void UpdateDriversPositions()
    {
        bool anyChange = false;
        for (int i = 0; i < OpponentsVar.Count; i++)
        {
            int newPos = i + 1;
            if (OpponentsVar[i].racePosition != newPos)
            {
                anyChange = true;
                if (onRacePositionChanged != null)
                {
                    // Raised before racePosition is overwritten, so the event carries the old and
                    // new ranks as arguments.
                    onRacePositionChanged(OpponentsVar[i].racePosition, newPos);
                }
                OpponentsVar[i].racePosition = newPos;

                // if we have the flag after sorting, update racePositionFlag variable in capture the flag mode.
                if (manager.raceModes == IRDSManager.RaceModes.CaptureTheFlag && OpponentsVar[i].haveTheFlag)
                {
                    racePositionFlag = newPos;
                }

                if (OpponentsVar[i] != null && OpponentsVar[i].GetCarInputs() != null && OpponentsVar[i].GetCarInputs().soundController != null)
                {
                    OpponentsVar[i].GetCarInputs().soundController.racePosition = OpponentsVar[i].racePosition;
                }
                // Lets the car raise its own position event after its rank and sound controller
                // are updated.
                OpponentsVar[i].TriggerOnPositionChanged();
            }
        }
        if (anyChange)
        {
            if (onRacePositionChangedAnyCar != null)
            {
                onRacePositionChangedAnyCar();
            }
        }
    }

    // Returns a time playback in a format for minutes, seconds and milisecs.
    private void timeFormat(float ellapsedTime, out string timeCounter)
    {
        hour = Mathf.FloorToInt(ellapsedTime / 3600);
        min = Mathf.FloorToInt((ellapsedTime - hour * 3600) / 60);
        sec = Mathf.FloorToInt(ellapsedTime - hour * 3600 - min * 60);
        // Fraction is hundredths, truncated, not rounded.
        fraction = Mathf.FloorToInt((ellapsedTime - hour * 3600 - min * 60 - sec) * 100);

        // for the counter
        if (day == 0)
        {
            timeCounter = string.Format("{0:00}" + ":" + "{1:00}" + ":" + "{2:00}" + ":" + "{3:00}", hour, min, sec, fraction);
        }

        // For the lap run time
        if (hour == 0)
        {
            timeCounter = string.Format("{0:00}" + ":" + "{1:00}" + ":" + "{2:00}", min, sec, fraction);
        }
        else
        {
            timeCounter = string.Format("{0:00}" + ":" + "{1:00}" + ":" + "{2:00}" + ":" + "{3:00}" + ":" + "{4:00}", day, hour, min, sec, fraction);
        }
    }

    // called to start the stop watches
    private float TimerStart()
    {
        return Time.time;
    }

    // Returns Ellapsed time between function call and the provided startTime
    private float getEllapsedTime(float startTime1)
    {
        return Time.time - startTime1;
    }

    // Updates the general position of your player out of the total racers
    private void searchMyPosition()
    {
        // Copies the rank written by UpdateDriversPositions. With no current car, the previous
        // value is kept.
        if (CurrentCar != null)
        {
            currentCarPosition = CurrentCar.racePosition;
        }
    }

    // Creates a dynamic audio source for the counter.
    AudioSource CreateAudioSource(AudioClip clip, bool loop, float volume, bool play)
    {
        GameObject audioSourceCont = new GameObject("audio");
        audioSourceCont.transform.parent = transform;
        audioSourceCont.transform.localPosition = Vector3.zero;
        audioSourceCont.transform.localRotation = Quaternion.identity;
        audioSourceCont.AddComponent(typeof(AudioSource));
        audioSourceCont.GetComponent<AudioSource>().clip = clip;
        audioSourceCont.GetComponent<AudioSource>().loop = loop;
        audioSourceCont.GetComponent<AudioSource>().volume = volume;
        audioSourceCont.GetComponent<AudioSource>().maxDistance = 150000;
        if (play)
        {
            audioSourceCont.GetComponent<AudioSource>().Play();
        }
        else
        {
            audioSourceCont.GetComponent<AudioSource>().Stop();
        }
        return audioSourceCont.GetComponent<AudioSource>();
    }

    // The car the current car events were last hooked to.
    private IRDSCarControllerAI lastCurrentCar;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float nextActionTime = 0.2f;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool reverseCountDown = true;

    /// <summary>
    /// The percentage of radardisplay window the icon is being displayed.
    /// </summary>
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float currentCarIconSize;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float sceneWidth;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float sceneHeight;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float iconSize;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    float iconHalfSize;
    List<GameObject> carsMinimap = new List<GameObject>();
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public GUITexture miniMap;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Transform player;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Texture2D playerIcon, enemyIcon;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float mapOffSetX;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float mapOffSetY;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float miniMapwidth, miniMapheight;
    // What sides will the stats menu have and where shall it be displayed.
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float statsOffSetX;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float statsOffSetY;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Color statsColor;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public Color statsHighlightColor;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public float statsWidth, statsHeight;
    // What to show?
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showDriverName;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showCarName = false;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showDriverLapTime = false;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showDriverLaps;
    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public bool showDriverTotalTime = false;

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void EditorUpdate(Vector2 sceneScreen)
    {
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void activateGUI()
    {
    }

    [Obsolete("Not used anymore, since now there is a new UI class called IRDSStatsGUI", true)]
    public void deactivateGUI()
    {
    }
}
