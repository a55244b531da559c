// Stand-in for the Taptic haptics plugin: the phone's vibration motor, printing each impact.
using System;

namespace TapticPlugin
{
    public enum ImpactFeedback { Light, Midium }

    public static class TapticManager
    {
        public static void Impact(ImpactFeedback feedback)
        {
            Console.WriteLine("[haptic] " + feedback);
        }
    }
}
