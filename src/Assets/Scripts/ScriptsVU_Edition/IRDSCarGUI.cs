/*
 * Holds only the enum of a digital odometer's type: None, KMH or MPH.
 */
using UnityEngine;

public class IRDSCarGUI : MonoBehaviour {

    public enum DigitalOdometerType
    {
        None,
        KMH,
        MPH
    }
}
