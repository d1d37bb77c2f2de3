// Stand-in for the car physics' drivetrain, which is outside this project: an empty component that marks a car as driven by it.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
}
