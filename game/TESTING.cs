using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tuning object a scene may hold; the static switches are all off unless set.
/// </summary>
public class TESTING : MonoBehaviour
{
    public static TESTING Instance;

    public static bool removeFever;
    public static bool removePlus;
    public static bool trackingPoint;
    public static bool removeSnakeCounter;
    public static bool removeTrail;
    public static bool removeShadow;
    public static bool cheat;

    public List<Color> platformColors;
    public bool[] randomColors;

    void Awake()
    {
        Instance = this;
    }
}
