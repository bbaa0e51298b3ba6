namespace ShipUpgrades
{
    /// <summary>
    /// Switches for the ship's talking parrot and its announcer.
    /// </summary>
    public static class RandomSpeakShip
    {
        public static bool ParrotEnabled { get; private set; } = true;
        public static bool AnnouncerEnabled { get; private set; } = true;

        public static void SetParrotEnabled(bool enabled)
        {
            ParrotEnabled = enabled;
        }

        public static void SetAnnouncerEnabled(bool enabled)
        {
            AnnouncerEnabled = enabled;
        }
    }
}
