namespace GaltaRa.TrafficTools.General.Geo
{
    /// <summary>
    /// Whether a coordinate is LONGITUDE or LATITUDE
    /// </summary>
    public enum CoordType
    {
        /// <summary>
        /// Selects latitude or longitude when a coordinate is interpreted.
        /// </summary>
        LATITUDE,
        LONGITUDE
    }
}
