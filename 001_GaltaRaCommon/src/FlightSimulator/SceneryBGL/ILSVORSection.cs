/*
 * Decodes one navaid record from a scenery BGL byte buffer, starting at a given offset, into
 * public fields. read checks the record id first, then pulls values from fixed offsets through
 * BitConverter. These are the type, flags, packed position, altitude, frequency, range, magnetic
 * variation, identifier, and packed region and airport codes. The position and packed codes are
 * turned into degrees and decoded strings on the way.
 */
using GaltaRa.Common.FlightSimualator.SceneryBGL;

using System;

namespace GaltaRa.Common.FlightSimulator.SceneryBGL
{
    public class ILSVORSection
    {
        public int Size;
        public ILSVORType Type;
        /// <summary>
        /// 0: bit 1&2: 
        ///     (HasBackbeam | TacanChannel) - default - (bit 1 & 2 = 0) 
        ///     DME_Only - (bit 1 = 0)
        ///     NoNav - (bit 2 = 0)
        /// 1: bit 1&2:
        ///     TacanPresent
        ///     DMEPresent
        ///     
        /// STARTREAM.BGL - TO208	11020	VORD (VOR/DME)	1	452669114	512499283	169000	113900000	78400	0	CVO	KE4	518158	1		
        /// DatacomConstCfg.bgl - National Airport (1R41)	11010	VOT (VOR Test Facility)	1	468447117	512538567	199000	119000000	0	-135	VE	KL0	518158	0		
        /// PACIFIC_2017_CVX.bgl - Robert Johnson Airport (A26)	11010	VOT (VOR Test Facility)	2	281464915	512188116	60993	117950000	17000	13	UN	NY0	517166	0		
        /// </summary>

        public int Flags;
        public double Latitude;
        public double Longitude;
        public int AltitudeInMeter;
        public int Frequncy;
        public double Range;
        public double MagneticVariation;
        public string Code;
        public string ICAORegion;
        public string AirportICAO;

        public void read(byte[] data, int pointer)
        {
            // Any id other than 19 returns at once and leaves every field as it was. The buffer
            // needs at least pointer + 40 bytes, or BitConverter throws.
            if (BitConverter.ToInt16(data, pointer) != 19)
                return;
            Size = BitConverter.ToInt32(data, pointer + 2);
            var ILSVOR_Type = data[pointer + 6];
            // Type bytes outside 1 to 5 assign nothing, so Type keeps its earlier value.
            switch (ILSVOR_Type)
            {
                case 1:
                    this.Type = ILSVORType.VOR_TERMINAL;
                    break;
                case 2:
                    this.Type = ILSVORType.VOR_LOW;
                    break;
                case 3:
                    this.Type = ILSVORType.VOR_HIGH;
                    break;
                case 4:
                    this.Type = ILSVORType.ILS;
                    break;
                case 5:
                    this.Type = ILSVORType.VOR_VOT;
                    break;
            }
            this.Flags = data[pointer + 7];
            // Examples: a raw latitude of 0 gives 90 and 0x20000000 gives -90. A raw longitude of
            // 0 gives -180 and 0x18000000 gives 0.
            this.Latitude = 90.0 - (BitConverter.ToInt32(data, pointer + 12) * (180.0 / 0x20000000)); // Latitude = 90 - RawLatitude * 180 / 0x20000000
            this.Longitude = (BitConverter.ToInt32(data, pointer + 8) * (360.0 / 0x30000000)) - 180.0; // Longitude = RawLongitude * 360 / 0x30000000 - 180
            // Integer division truncates toward zero, so 169000 gives 169, and a frequency of
            // 113900000 gives 113900.
            this.AltitudeInMeter = BitConverter.ToInt32(data, pointer + 16) / 1000;
            this.Frequncy = BitConverter.ToInt32(data, pointer + 20) / 1000;
            this.Range = BitConverter.ToSingle(data, pointer + 24);
            this.MagneticVariation = BitConverter.ToSingle(data, pointer + 28);
            this.Code = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(BitConverter.ToInt32(data, pointer + 32), true).Replace("\0", "");


            // The packed word becomes a 32-character binary string with the most significant bit
            // first. The first 21 characters are therefore the high bits, decoded as the airport,
            // and the last 11 are the low bits, decoded as the region. This is the same as
            // shifting right by 11 for the airport and masking with 0x7FF for the region.
            string region_airport_bits_1 = Convert.ToString(BitConverter.ToInt32(data, pointer + 36), 2).PadLeft(32, '0');
            string region_bits_1 = region_airport_bits_1.Substring(21, 11);
            string airport_bits_1 = region_airport_bits_1.Substring(0, 21);

            this.ICAORegion = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(region_bits_1, 2));
            this.AirportICAO = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(airport_bits_1, 2));
        }
    }
}
