/*
 * Reads an airport information XML file into a tree of plain data objects. The first Airport
 * element supplies the coordinates, id and name, and its waypoints, runways and parking-area
 * children go to reader methods that append to lists on the result. Child elements are matched by
 * their lower-cased name, so the case of a tag does not matter, but attribute names must match
 * exactly. Each reader expects its required attributes to be present. A missing attribute or a
 * badly formed number throws, and LoadFile catches every exception and returns an empty object
 * instead of a partly filled one.
 */
using System.Collections.Generic;

namespace GaltaRa.Common.FlightSimulator.Airports.Configuration
{
    /// <summary>
    /// Used to read airport information XML configuration files.
    /// </summary>
    public static class XMLFile_AirportInformation
    {
        /// <summary>
        /// Loads and converts the XML located at given path into an object.
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public static XML_AirportInformation LoadFile(string location)
        {
            // Starts as an empty object, so every failure path still returns a non-null result
            // with null ID and Name, zero coordinates and empty lists.
            XML_AirportInformation apt_info = new XML_AirportInformation();
            try
            {
                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities that the file
                // refers to.
                xml.XmlResolver = null;
                // A missing file or malformed XML throws here and ends in the catch below.
                xml.Load(location);

                // GetElementsByTagName is case-sensitive and searches the whole document. If there
                // is no Airport element, index 0 returns null and the Name access below throws
                // into the catch.
                System.Xml.XmlNode xml_main = xml.GetElementsByTagName("Airport")[0];

                if (xml_main.Name == "Airport")
                {
                    // The result is assigned only after the whole tree has parsed, so an exception
                    // in any reader leaves the empty object in place.
                    apt_info = readAirportNode(xml_main);
                }
            }
            catch
            {
            }

            return apt_info;
        }

        #region Readers
        /// <summary>
        /// Reads five required attributes and then dispatches each child by its lower-cased name.
        /// Unknown children are ignored, and repeated waypoints or runways elements all append to
        /// the same lists.
        /// </summary>
        private static XML_AirportInformation readAirportNode(System.Xml.XmlNode xml_node_airport)
        {
            XML_AirportInformation apt_info = new XML_AirportInformation();
            // Coordinates are parsed with the invariant culture, so 51.5 must use a dot whatever
            // the machine's locale is.
            apt_info.Airport_Location_Lat = double.Parse(xml_node_airport.Attributes["lat"].Value, System.Globalization.CultureInfo.InvariantCulture);
            apt_info.Airport_Location_Lon = double.Parse(xml_node_airport.Attributes["lon"].Value, System.Globalization.CultureInfo.InvariantCulture);
            apt_info.ID = xml_node_airport.Attributes["id"].Value;
            apt_info.Name = xml_node_airport.Attributes["name"].Value;
            // alt must be a whole number, so a value such as 12.5 throws and the whole load
            // returns empty.
            apt_info.Airport_Location_Alt = int.Parse(xml_node_airport.Attributes["alt"].Value);

            foreach (System.Xml.XmlNode n in xml_node_airport.ChildNodes)
            {
                switch (n.Name.ToLower())
                {
                    case "waypoints":
                        readWayPointsNode(apt_info, n);
                        break;
                    case "runways":
                        readRunwaysNode(apt_info, n);
                        break;
                    case "parkingareas":
                        readParkingAreasNode(apt_info, n);
                        break;
                }
            }

            return apt_info;
        }

        /// <summary>
        /// Only wp children become waypoints, and each one needs all six attributes. alt and spd
        /// must be integers, even though Altitude is stored as a double. bool.Parse accepts true or
        /// false in any letter case.
        /// </summary>
        private static void readWayPointsNode(XML_AirportInformation apt_info, System.Xml.XmlNode waypointsNode)
        {
            foreach (System.Xml.XmlNode wp in waypointsNode.ChildNodes)
            {
                if (wp.Name.ToLower() == "wp")
                {
                    XML_Waypoint point = new XML_Waypoint();
                    point.ID = wp.Attributes["id"].Value;
                    point.Latitude = double.Parse(wp.Attributes["lat"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    point.Longitude = double.Parse(wp.Attributes["lon"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    point.Altitude = int.Parse(wp.Attributes["alt"].Value);
                    point.Speed = int.Parse(wp.Attributes["spd"].Value);
                    point.OnGround = bool.Parse(wp.Attributes["onGround"].Value);

                    apt_info.Waypoints.Add(point);
                }
            }
        }

        /// <summary>
        /// Every runway child needs a type attribute. Approaches and departures are read for all
        /// runways, but pad position and airlines are read only for parking pads.
        /// </summary>
        private static void readRunwaysNode(XML_AirportInformation apt_info, System.Xml.XmlNode runwaysNode)
        {
            foreach (System.Xml.XmlNode runway in runwaysNode.ChildNodes)
            {
                if (runway.Name.ToLower() == "runway")
                {
                    XML_Runway xml_runway = new XML_Runway();
                    xml_runway.Type = runway.Attributes["type"].Value;
                    // isParking is optional, and when it is absent IsParking stays false.
                    if (runway.Attributes["isParking"] != null)
                    {
                        xml_runway.IsParking = bool.Parse(runway.Attributes["isParking"].Value);
                    }

                    // The runway is added before its children are read. The approach and departure
                    // readers fill the same object in place, so the list entry gets them.
                    apt_info.Runways.Add(xml_runway);

                    foreach (System.Xml.XmlNode n in runway.ChildNodes)
                    {
                        switch (n.Name.ToLower())
                        {
                            case "approaches":
                                readApproaches(xml_runway, n);
                                break;
                            case "departures":
                                readDepartures(xml_runway, n);
                                break;
                        }
                    }

                    // Matches only runways marked as parking whose type is pad in any case. For
                    // these, lat, alt, hdg, lon and airlines become required and are all parsed as
                    // decimals.
                    if (xml_runway.IsParking && xml_runway.Type.ToLower() == "pad")
                    {
                        xml_runway.Pad_Location_Lat = double.Parse(runway.Attributes["lat"].Value, System.Globalization.CultureInfo.InvariantCulture);
                        xml_runway.Pad_Location_Alt = double.Parse(runway.Attributes["alt"].Value, System.Globalization.CultureInfo.InvariantCulture);
                        xml_runway.Pad_Location_Hdg = double.Parse(runway.Attributes["hdg"].Value, System.Globalization.CultureInfo.InvariantCulture);
                        xml_runway.Pad_Location_Lon = double.Parse(runway.Attributes["lon"].Value, System.Globalization.CultureInfo.InvariantCulture);

                        // The list is split on commas and each name is trimmed, so "ABC, DEF"
                        // gives ABC and DEF. An empty attribute gives one empty-string entry.
                        string[] airlines = runway.Attributes["airlines"].Value.Split(',');
                        foreach (string al in airlines)
                        {
                            xml_runway.Airlines.Add(al.Trim());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each approach element needs an id. The list attributes of all its waypoints children are
        /// appended in order, so two such children join into one sequence. Empty items, for example
        /// from a trailing comma, are kept as empty strings, unlike in the taxi instruction
        /// readers.
        /// </summary>
        private static void readApproaches(XML_Runway runway, System.Xml.XmlNode approachesNode)
        {
            foreach (System.Xml.XmlNode approach in approachesNode.ChildNodes)
            {
                if (approach.Name.ToLower() == "approach")
                {
                    XML_Approach xml_apch = new XML_Approach();
                    xml_apch.ID = approach.Attributes["id"].Value;

                    foreach (System.Xml.XmlNode instruction in approach.ChildNodes)
                    {
                        if (instruction.Name.ToLower() == "waypoints")
                        {
                            string[] waypoints = instruction.Attributes["list"].Value.Split(',');

                            foreach (string wp in waypoints)
                            {
                                xml_apch.Waypoints.Add(wp.Trim());
                            }
                        }
                    }

                    runway.Approaches.Add(xml_apch);
                }
            }
        }

        /// <summary>
        /// Works like readApproaches for departure elements and fills the runway's Departures list.
        /// </summary>
        private static void readDepartures(XML_Runway runway, System.Xml.XmlNode departuresNode)
        {
            foreach (System.Xml.XmlNode departure in departuresNode.ChildNodes)
            {
                if (departure.Name.ToLower() == "departure")
                {
                    XML_Departure xml_dep = new XML_Departure();
                    xml_dep.ID = departure.Attributes["id"].Value;

                    foreach (System.Xml.XmlNode instruction in departure.ChildNodes)
                    {
                        if (instruction.Name.ToLower() == "waypoints")
                        {
                            string[] waypoints = instruction.Attributes["list"].Value.Split(',');

                            foreach (string wp in waypoints)
                            {
                                xml_dep.Waypoints.Add(wp.Trim());
                            }
                        }
                    }

                    runway.Departures.Add(xml_dep);
                }
            }
        }

        /// <summary>
        /// Each parkingarea element becomes one XML_ParkingArea. Its taxiinstructions and parking
        /// children are read in document order, and this reader leaves the area's Name unset.
        /// </summary>
        private static void readParkingAreasNode(XML_AirportInformation apt_info, System.Xml.XmlNode areasNode)
        {
            foreach (System.Xml.XmlNode area in areasNode.ChildNodes)
            {
                if (area.Name.ToLower() == "parkingarea")
                {
                    XML_ParkingArea xml_area = new XML_ParkingArea();

                    foreach (System.Xml.XmlNode n in area.ChildNodes)
                    {
                        switch (n.Name.ToLower())
                        {
                            case "taxiinstructions":
                                readParkingAreaTaxiInstructions(xml_area, n);
                                break;
                            case "parking":
                                // Each parking child is read as a single pad and added to the
                                // area's HeliPads.
                                readParking(xml_area, n);
                                break;
                        }
                    }

                    apt_info.ParkingAreas.Add(xml_area);
                }
            }
        }

        private static void readParkingAreaTaxiInstructions(XML_ParkingArea area, System.Xml.XmlNode instructionsNode)
        {
            // Every child element counts as an instruction set whatever its name, so each needs id
            // and list attributes; comments are skipped.
            foreach (System.Xml.XmlNode instructionSet in instructionsNode.SelectNodes("*"))
            {
                XML_TaxiInstruction xml_tin = new XML_TaxiInstruction();
                xml_tin.Transition_ID = instructionSet.Attributes["id"].Value;

                string[] waypoints = instructionSet.Attributes["list"].Value.Split(',');

                foreach (string wp in waypoints)
                {
                    // An item is skipped only when it is empty before trimming. "A,,B" gives A and
                    // B, but "A, ,B" gives A, an empty string and B.
                    if (wp != "")
                    {
                        xml_tin.Waypoints.Add(wp.Trim());
                    }
                }

                area.TaxiInsructions.Add(xml_tin);
            }

        }

        /// <summary>
        /// Builds one pad from the required id, lat, lon, alt, hdg and airlines attributes. alt and
        /// hdg go through int.Parse, so a heading like 90.5 throws, even though the properties are
        /// doubles.
        /// </summary>
        private static void readParking(XML_ParkingArea area, System.Xml.XmlNode parkingNode)
        {
            XML_Parking xml_pad = new XML_Parking();
            xml_pad.ID = parkingNode.Attributes["id"].Value;
            xml_pad.Pad_Location_Lat = double.Parse(parkingNode.Attributes["lat"].Value, System.Globalization.CultureInfo.InvariantCulture);
            xml_pad.Pad_Location_Lon = double.Parse(parkingNode.Attributes["lon"].Value, System.Globalization.CultureInfo.InvariantCulture);
            xml_pad.Pad_Location_Alt = int.Parse(parkingNode.Attributes["alt"].Value);
            xml_pad.Pad_Location_Hdg = int.Parse(parkingNode.Attributes["hdg"].Value);

            // Split and trimmed like the runway airlines list, so an empty attribute again gives
            // one empty entry.
            string[] airlines = parkingNode.Attributes["airlines"].Value.Split(',');
            foreach (string al in airlines)
            {
                xml_pad.Airlines.Add(al.Trim());
            }

            // Only taxiinstructions children are read, and several of them all append to the same
            // in and out lists.
            foreach (System.Xml.XmlNode n in parkingNode.ChildNodes)
            {
                if (n.Name.ToLower() == "taxiinstructions")
                {
                    readParkingTaxiInstructions(xml_pad, n);
                }
            }

            area.HeliPads.Add(xml_pad);
        }

        private static void readParkingTaxiInstructions(XML_Parking parking, System.Xml.XmlNode instructionsNode)
        {
            // Every child element needs a list attribute, but only those named in or out are kept;
            // comments are skipped.
            foreach (System.Xml.XmlNode instructionSet in instructionsNode.SelectNodes("*"))
            {
                // These per-parking entries never get a Transition_ID.
                XML_TaxiInstruction xml_tin = new XML_TaxiInstruction();

                string[] waypoints = instructionSet.Attributes["list"].Value.Split(',');

                foreach (string wp in waypoints)
                {
                    if (wp != "")
                    {
                        xml_tin.Waypoints.Add(wp.Trim());
                    }
                }

                // The name is matched case-insensitively, so IN and In both go to the taxi-in
                // list.
                switch (instructionSet.Name.ToLower())
                {
                    case "in":
                        parking.TaxiIn_Waypoints.Add(xml_tin);
                        break;
                    case "out":
                        parking.TaxiOut_Waypoints.Add(xml_tin);
                        break;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// The result of LoadFile. The list properties are get-only and created together with the
    /// object, so they are never null and the readers add to them directly.
    /// </summary>
    public class XML_AirportInformation
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public double Airport_Location_Lat { get; set; }
        public double Airport_Location_Lon { get; set; }
        public int Airport_Location_Alt { get; set; }
        public List<XML_Waypoint> Waypoints { get; } = new List<XML_Waypoint>();

        public List<XML_Runway> Runways { get; } = new List<XML_Runway>();

        public List<XML_ParkingArea> ParkingAreas { get; } = new List<XML_ParkingArea>();
    }

    /// <summary>
    /// The reader never sets ID. Pad fields and Airlines are filled only for parking runways of
    /// type pad.
    /// </summary>
    public class XML_Runway
    {
        public string Type { get; set; }

        public bool IsParking { get; set; }

        public string ID { get; set; }

        public double Pad_Location_Lat { get; set; }
        public double Pad_Location_Lon { get; set; }
        public double Pad_Location_Alt { get; set; }
        public double Pad_Location_Hdg { get; set; }

        public List<XML_Approach> Approaches { get; } = new List<XML_Approach>();

        public List<XML_Departure> Departures { get; } = new List<XML_Departure>();

        public List<string> Airlines { get; } = new List<string>();        
    }

    public class XML_Approach
    {
        public string ID { get; set; }

        public List<string> Waypoints { get; } = new List<string>();
    }

    public class XML_Departure
    {
        public string ID { get; set; }

        public List<string> Waypoints { get; } = new List<string>();
    }

    /// <summary>
    /// HeliPads gets every parking element in the area, whatever kind of spot it describes.
    /// </summary>
    public class XML_ParkingArea
    {
        public string Name { get; set; }

        public List<XML_TaxiInstruction> TaxiInsructions { get; } = new List<XML_TaxiInstruction>();

        public List<XML_Parking> HeliPads { get; } = new List<XML_Parking>();
    }

    /// <summary>
    /// Transition_ID is set only for area-level instructions and stays null for per-parking in and
    /// out lists.
    /// </summary>
    public class XML_TaxiInstruction
    {
        public string Transition_ID { get; set; }

        public List<string> Waypoints { get; } = new List<string>();
    }

    public class XML_Parking
    {
        public string ID { get; set; }

        public double Pad_Location_Lat { get; set; }
        public double Pad_Location_Lon { get; set; }
        public double Pad_Location_Alt { get; set; }
        public double Pad_Location_Hdg { get; set; }

        public List<string> Airlines { get; } = new List<string>();

        public List<XML_TaxiInstruction> TaxiIn_Waypoints { get; } = new List<XML_TaxiInstruction>();

        public List<XML_TaxiInstruction> TaxiOut_Waypoints { get; } = new List<XML_TaxiInstruction>();
    }

    /// <summary>
    /// Altitude and Speed come from integer attributes, and OnGround from a true or false
    /// attribute.
    /// </summary>
    public class XML_Waypoint
    {
        public string ID { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public bool OnGround { get; set; }
        public int Speed { get; set; }
    }
}
