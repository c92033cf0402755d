// Stand-in for the RCC car controller asset. Not rebuilt: no vehicle is simulated; the controller
// and the settings keep plain values that the host and the scripts set and read.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
}

public class RCC_Settings
{
    public static RCC_Settings Instance { get; internal set; } = new RCC_Settings();
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}
