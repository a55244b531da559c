// Stand-in for Ogury's consent SDK (PresageEula): plain replacement written from the sauce's calls.
using System;

public static class PresageEula
{
    public interface IEulaHandler
    {
        void OnEulaFound();
        void OnEulaClosed();
    }

    /// <summary>Whether consent applies to this player; a test may set it false.</summary>
    public static bool gdprApplies = true;

    public static void ShowEula(IEulaHandler handler)
    {
        Console.WriteLine("[consent] screen shown");
        handler.OnEulaFound();
        Console.WriteLine("[consent] screen closed");
        handler.OnEulaClosed();
    }
}
