using UnityEngine;

// The AI driver of one car: drives its laps round the track and keeps its race time.
public class IRDSCarControllerAI : MonoBehaviour {

    public int racePosition;
    public bool isExternalCarPhysics;
    public bool copMode;
    public bool haveTheFlag;//only used in Capture The Flag
    public int speedTrapPoints;//only used in Speed Trap

    // Metres a second round the track; below zero the car drives the wrong way.
    public float speed;

    public delegate void OnLapCompleted();

    public event OnLapCompleted onLapCompleted;

    public delegate void OnWrongWay(bool wrongWay);

    public event OnWrongWay onWrongWay;

    public delegate void OnPositionChanged(int newPosition);

    public event OnPositionChanged onPositionChanged;

    int lap = 1;
    float lapDistance, startTime, totalTime;
    bool endRace, wrongWay;

    void Update()
    {
        // Before the race can start and after the car's end, nothing moves, so the lap and lap
        // distance stay fixed.
        if (!IRDSStatistics.canRace || endRace)
        {
            return;
        }
        lapDistance += speed * Time.deltaTime;
        // This fires only when the sign of speed changes. Zero speed counts as the right way.
        if (wrongWay != speed < 0)
        {
            wrongWay = speed < 0;
            if (onWrongWay != null)
            {
                onWrongWay(wrongWay);
            }
        }
        // At most one lap is counted in a frame, and any distance past the line carries into the
        // next lap.
        if (lapDistance >= IRDSManager.instance.lapLength)
        {
            // On the last lap, the lap and distance stay put, so GetPosition goes to zero or
            // below: 5 m past the line gives -5.
            if (lap == IRDSStatistics.totalLaps)
            {
                // The time is stored before endRace is set, because from then on GetTotalTime
                // returns this stored value and stops counting.
                totalTime = GetTotalTime();
                endRace = true;
            }
            else
            {
                lap++;
                lapDistance -= IRDSManager.instance.lapLength;
            }
            // This fires on the final crossing too, though the lap count does not rise then.
            if (onLapCompleted != null)
            {
                onLapCompleted();
            }
        }
    }

    public void TriggerOnPositionChanged()
    {
        if (onPositionChanged != null)
        {
            onPositionChanged(racePosition);
        }
    }

    public IRDSCarControllInput GetCarInputs()
    {
        return GetComponent<IRDSCarControllInput>();
    }

    public void SetStartTime(float time)
    {
        startTime = time;
    }

    public float GetTotalTime()
    {
        if (endRace)
        {
            return totalTime;
        }
        // The time is zero until the race can start, and startTime comes from SetStartTime.
        return IRDSStatistics.canRace ? Time.time - startTime : 0;
    }

    public bool GetEndRace()
    {
        return endRace;
    }

    public int GetLap()
    {
        return lap;
    }

    // The distance still to drive to the finish line: the car ahead has the lower value.
    public float GetPosition()
    {
        // With two laps of 100 m, on lap 1 with 10 m driven: (2 - 1 + 1) * 100 - 10 = 190.
        return (IRDSStatistics.totalLaps - lap + 1) * IRDSManager.instance.lapLength - lapDistance;
    }

    // Back to the start of the race.
    public void Initialize()
    {
        // racePosition, speed, copMode and the event handlers are kept.
        lap = 1;
        lapDistance = startTime = totalTime = 0;
        endRace = wrongWay = false;
        speedTrapPoints = 0;
        haveTheFlag = false;
    }
}
