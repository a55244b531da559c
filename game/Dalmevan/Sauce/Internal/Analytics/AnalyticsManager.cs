namespace Dalmevan.Sauce.Internal.Analytics
{
    /// <summary>
    /// Sends the game's events through the Tenjin client the sauce started.
    /// </summary>
    public static class AnalyticsManager
    {
        private static BaseTenjin _tenjin;

        public static void Initialize(BaseTenjin tenjin)
        {
            _tenjin = tenjin;
            _tenjin.Connect();
        }

        public static void OnGameStarted()
        {
            _tenjin.SendEvent("game_started");
        }

        public static void OnGameFinished(bool levelComplete, int score)
        {
            _tenjin.SendEvent(levelComplete ? "game_won" : "game_lost", score.ToString());
        }
    }
}
