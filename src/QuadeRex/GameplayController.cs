namespace QuadeRex
{
    /// <summary>
    /// Ids of the game modes. The deck ids are the BJ_VARIANT indices that MainMenu stores for
    /// BlackjackGameplay; the Big Spin id lies outside that range, as UnlockUI's table code 100.
    /// </summary>
    public static class GameplayController
    {
        public const int six_deck_id = 0;
        public const int single_deck_id = 1;
        public const int highroller_deck_id = 2;
        public const int luckyladies_deck_id = 3;
        public const int bigspin_id = 100;
    }
}
