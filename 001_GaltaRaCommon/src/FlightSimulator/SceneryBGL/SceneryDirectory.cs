/*
 * Chooses the scenery folder: the "scenery" subfolder of basePath when it exists on disk,
 * otherwise basePath itself, unchanged.
 */
using System;
using System.IO;

namespace GaltaRa.Common.FlightSimulator.SceneryBGL
{
    public static class SceneryDirectory
    {
        public static string GetPath(string basePath)
        {
            if (Directory.Exists(Path.Combine(basePath, "scenery")))
                return Path.Combine(basePath, "scenery");
            else if (basePath.ToLower().EndsWith("scenery"))
            {
                if (Directory.Exists(Path.Combine(basePath, "scenery")))
                    return Path.Combine(basePath, "scenery");
                else
                    return basePath;
            }
            else
                return basePath;
        }

    }
}
