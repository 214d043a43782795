/*
 * Parses one section header from a byte buffer, reading its type, subsection count, table offset
 * and subsection size, then collects one offset per subsection from that table.
 */
using System;
using System.Collections.Generic;

namespace GaltaRa.Common.FlightSimualator.SceneryBGL
{
    public class BGLSection
    {
        public int Type { get; private set; }
        public int SubsectionCount { get; private set; }
        public int Offset { get; private set; }
        public int SubsectionSize { get; private set; }
        public List<int> SubsectionOffsets { get; } = new List<int>();

        /// <summary>
        /// Header fields are 32-bit ints at pointer+0, +8, +12 and +16; bytes +4 to +7 are not
        /// read.
        /// </summary>
        public BGLSection(byte[] data, int pointer)
        {
            Type = BitConverter.ToInt32(data, pointer);
            SubsectionCount = BitConverter.ToInt32(data, pointer + 8);
            Offset = BitConverter.ToInt32(data, pointer + 12);
            SubsectionSize = BitConverter.ToInt32(data, pointer + 16);
            var subPointer = Offset;
            for (var i = 0; i < SubsectionCount; i++)
            {
                // Table entries are 16 bytes each, with the wanted int 8 bytes in. Offset is used
                // as an absolute position in data, not relative to pointer: with Offset 1000,
                // entry 2 is read at 1000+32+8=1040.
                SubsectionOffsets.Add(BitConverter.ToInt32(data, subPointer + (i * 16) + 8));
            }
        }

        public override string ToString()
        {
            return "Type: " + Type + " Offset: " + Offset;
        }
    }
}
