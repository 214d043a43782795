/*
 * Holds four tank levels as doubles, then four quantities as ints, 48 bytes without padding.
 */
namespace GaltaRa.Connector.AITraffic.P3D
{
    public struct AIObject_FuelData_P3D
    {
        public double FUEL_TANK_CENTER_LEVEL;
        public double FUEL_TANK_CENTE2_LEVEL;
        public double FUEL_TANK_LEFT_MAIN_LEVEL;
        public double FUEL_TANK_RIGHT_MAIN_LEVEL;
        /// <summary>
        /// Quantities are declared int, so they carry whole numbers only.
        /// </summary>
        public int FUEL_TANK_CENTER_QUANTITY;
        public int FUEL_TANK_CENTER2_QUANTITY;
        public int FUEL_TANK_LEFT_MAIN_QUANTITY;
        public int FUEL_TANK_RIGHT_MAIN_QUANTITY;
    }
}
