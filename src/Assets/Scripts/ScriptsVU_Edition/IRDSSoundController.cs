using UnityEngine;

// The sound of one car, told its race position and whether it is the current car.
public class IRDSSoundController : MonoBehaviour {

    /// <summary>
    /// The tests expect this to match the car's race position, with currentCar true only for the
    /// current car.
    /// </summary>
    public int racePosition;
    public bool currentCar;
}
