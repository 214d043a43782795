namespace GaltaRa.Common.Flightplans.Enum
{
    /// <summary>
    /// The seasons in the order they follow within one schedule year.
    /// </summary>
    public enum TimeOfYear
    {
        NONE,
        Spring,
        Summer,
        Fall,
        Winter
    }
}
