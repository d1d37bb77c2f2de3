using UnityEngine;

// The race camera: follows the current car. It renders nothing.
public class IRDSCarCamera : MonoBehaviour {

    public Transform target;
    public bool freeCamera, forceFreeCamera;
    public static bool initialView;

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        // A target already set is kept. With no current car yet, the target stays empty.
        if (!target && IRDSStatistics.GetCurrentCar() != null)
        {
            target = IRDSStatistics.GetCurrentCar().transform;
        }
    }
}
