namespace GaltaRa.Utilities.FlightSimulator
{
    /// <summary>
    /// The kind of flight simulator a scenery file or an installation belongs to.
    /// </summary>
    public enum FSType
    {
        FSX
    }
}
