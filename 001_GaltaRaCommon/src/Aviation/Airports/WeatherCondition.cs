namespace GaltaRa.Common.Aviation.Airports
{
    /// <summary>
    /// The descriptor of a weather condition.
    /// </summary>
    public enum CONDITION_DESCRIPTOR
    {
    }

    /// <summary>
    /// The phenomenon of a weather condition.
    /// </summary>
    public enum WEATHER_PHENOMENA
    {
    }
}
