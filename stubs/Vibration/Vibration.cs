// Stand-in for the device vibration plug-in: a vibration is logged.
using UnityEngine;

public static class Vibration
{
    public static void Vibrate(long _milliseconds)
    {
        Debug.Log("Vibrate " + _milliseconds + " ms");
    }
}
