/*
 * Static helpers for number parsing that accepts either comma or point as the decimal mark, for
 * repeating strings and for copying byte ranges, plus timestamp format strings.
 */
using System;
using System.Threading;

namespace GaltaRa.Utilities.General {
    public static class Misc {

        /// <summary>
        /// Both separators are read once, from the culture of the thread that first uses the class,
        /// and later culture changes are not picked up.
        /// </summary>
        public static string NumberDecimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        public static string ListSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
        public const string TIMESTAMP_1 = "yyyy-MM-dd HH:mm:ss";
        public const string TIMESTAMP_2 = "yyyy-MM-dd HH:mm:ss.fff";
        public const string TIMESTAMP_3 = "ddMMMyy HH:mm:ss";
        public const string TIMESTAMP_4 = "ddMMMyy";

        public static double[] StringArrayToDouble(string[] input) {
            double[] result = new double[input.Length];
            for(int i = 0; i < input.Length; i++) {
                // Both ',' and '.' become the current decimal separator, so "1.5" and "1,5" parse
                // alike; input with a thousands separator gets two decimal marks, and double.Parse
                // throws.
                result[i] = double.Parse(input[i].Replace(",", NumberDecimalSeparator).Replace(".", NumberDecimalSeparator));
            }
            return result;
        }

        public static double ParseDouble(string input) {
            return double.Parse(input.Replace(",", NumberDecimalSeparator).Replace(".", NumberDecimalSeparator));
        }

        public static bool TryParseDouble(string input, out double result) {
            // Returns false instead of throwing when the normalised text does not parse.
            return double.TryParse(input.Replace(",", NumberDecimalSeparator).Replace(".", NumberDecimalSeparator), out result);
        }

        public static string Repeat(string s, int count) {
            // A count of zero or less returns the empty string.
            string res = "";
            for (int i = 0; i < count; i++)
                res += s;
            return res;
        }

        public static byte[] GetByteBlock(byte[] bytes, int offset, int blockSize) {
            byte[] result = new byte[blockSize];
            // Buffer.BlockCopy throws when offset plus blockSize goes past the end of bytes.
            Buffer.BlockCopy(bytes, offset, result, 0, blockSize);
            return result;
        }
    }
}
