namespace GaltaRa.TrafficTools.General.Geo
{
    /// <summary>
    /// The coordinate sign is ambiguous
    /// Let c = Coordinate Value, t = <see cref="CoordType"/>
    /// The coordinate sign can be calculated
    /// if t = LATITUDE,   if (c>0) CoordSign == N,   else CoordSign == S
    /// if t = LONGITUDE,  if (c>0) CoordSign == E,   else CoordSign == W
    /// </summary>
    public enum CoordSign
    {
        /// <summary>
        /// Used with CoordType to give a coordinate its sign, per the rule above.
        /// </summary>
        N, E, S, W
    }
}
