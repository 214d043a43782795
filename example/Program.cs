using System;
using GaltaRa.Utilities.General;

namespace GaltaRa.Example
{
    /// <summary>
    /// Usage: GaltaRa.Example.exe LAT1 LON1 LAT2 LON2, each coordinate as text such as "N 47 30 36".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("usage: GaltaRa.Example.exe LAT1 LON1 LAT2 LON2   (for example \"N 47 30 36\" \"W 122 18 0\" ...)");
                return 1;
            }
            GeoPoint from = new GeoPoint(args[0], args[1], "0");
            GeoPoint to = new GeoPoint(args[2], args[3], "0");
            Console.WriteLine("From {0} {1} to {2} {3}", from.getFormattedLatitude("@DD MM.mm"), from.getFormattedLongitude("@DDD MM.mm"), to.getFormattedLatitude("@DD MM.mm"), to.getFormattedLongitude("@DDD MM.mm"));
            Console.WriteLine("Distance: {0:0.0} nm", from.distance(to));
            Console.WriteLine("Heading:  {0:0.0} deg true", from.heading(to));
            return 0;
        }
    }
}
