// Stand-in for the vehicle physics asset: its settings and the car controller that a vehicle carries.
using UnityEngine;

public class RCC_Settings
{
    public static RCC_Settings instance = new RCC_Settings();
    public bool useAccelerometerForSteering;
}

public class RCC_CarControllerV3 : MonoBehaviour { }
