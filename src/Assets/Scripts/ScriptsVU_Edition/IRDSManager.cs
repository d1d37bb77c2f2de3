using System.Collections.Generic;
using UnityEngine;

// Gathers the race's cars and race mode, and hands them on to IRDSStatistics.
public class IRDSManager : MonoBehaviour {

    public List<IRDSCarControllerAI> OpponentsVar = new List<IRDSCarControllerAI>();

    public enum RaceModes
    {
        Race,
        LastManStanding,
        SpeedTrap,
        CaptureTheFlag
    }

    public RaceModes raceModes;

    // The length of one lap of the track in metres.
    public float lapLength = 1000;

    public static IRDSManager instance
    {
        get
        {
            // The instance is looked up only while no manager has woken. Awake sets it, so with
            // two managers the last one woken wins.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(IRDSManager)) as IRDSManager;
            }
            return _instance;
        }
    }

    private static IRDSManager _instance;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // This adds to what the list already holds, and only cars live when this Start runs are
        // gathered.
        OpponentsVar.AddRange(FindObjectsOfType(typeof(IRDSCarControllerAI)) as IRDSCarControllerAI[]);
        IRDSStatistics.instance.InitializeDriverList();
        // With several player cars, the last one listed ends up current. With none, no current car
        // is set here.
        foreach (IRDSCarControllerAI car in OpponentsVar)
        {
            if (car.GetCarInputs().carPilot)
            {
                IRDSStatistics.SetCurrentCar(car);
            }
        }
    }
}
