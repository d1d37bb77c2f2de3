using UnityEngine;

// The inputs of one car.
public class IRDSCarControllInput : MonoBehaviour {

    // The player drives this car.
    public bool carPilot;

    public IRDSSoundController soundController;

    /// <summary>
    /// This gives null when the car's game object has no Drivetrain.
    /// </summary>
    public Drivetrain GetDrivetrain()
    {
        return GetComponent<Drivetrain>();
    }
}
