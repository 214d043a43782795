/*
 * Extracts and creates zip archives. Both extraction methods open the archive in Update mode and
 * first delete entries with an empty Name, the folder entries, so the archive file itself is
 * rewritten on dispose and empty folders are not recreated. Unzip also expands every .zip found
 * among the extracted files into a folder beside it.
 */
using System.IO.Compression;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using GaltaRa.Utilities.Logger;

namespace GaltaRa.Utilities.Systems
{
    public static class Zip
    {
        /// <summary>
        /// An IOException, such as an extracted file that already exists, is logged and swallowed;
        /// every other exception is logged and rethrown.
        /// </summary>
        public static void Unzip(string file, string location, bool deleteLocation)
        {
            if (Directory.Exists(location) & deleteLocation)
            {
                Directory.Delete(location, true);
            }
            try
            {
                using (ZipArchive archive = System.IO.Compression.ZipFile.Open(file, ZipArchiveMode.Update))
                {
                    RemoveEmptyFiles(archive);
                    Logger.UtilLogger.logStackTrace("Unzip: " + file);
                    archive.ExtractToDirectory(location);
                    foreach (var next in Directory.EnumerateFiles(location, "*.zip", SearchOption.AllDirectories))
                    {
                        FileInfo fi = new FileInfo(next);
                        // A nested archive goes to a sibling folder named by the text before the
                        // first dot, e.g. data.v2.zip into data, without deleting that folder
                        // first.
                        Unzip(next, Path.Combine(fi.DirectoryName, (fi.Name.Split(new char[] { '.' }).First())), false);
                    }

                    Logger.UtilLogger.logStackTrace("Unziped: " + file);
                }
            }
            catch (IOException ioe)
            {
                Logger.UtilLogger.logStackTrace("Unable to unzip: " + file);
                Logger.UtilLogger.logException(ioe);
            }
            catch (Exception ex)
            {
                Logger.UtilLogger.logStackTrace("Unable to unzip: " + file);
                Logger.UtilLogger.logException(ex);
                throw ex;
            }

        }
        public static void UnZipWithOverwrite(string file, string location)
        {
            using (ZipArchive archive = System.IO.Compression.ZipFile.Open(file, ZipArchiveMode.Update))
            {
                RemoveEmptyFiles(archive);
                Logger.UtilLogger.logStackTrace("Unzip: " + file);
                // The trailing backslash keeps a sibling such as dir2 from passing the prefix test
                // for dir; an entry like ..\x.txt resolves outside and throws, though earlier
                // entries are already written.
                string basePath = Path.GetFullPath(location + "\\");
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string destination = Path.GetFullPath(location + "\\" + entry.FullName);
                    if (!destination.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new IOException("Extracting Zip entry would have resulted in a file outside the specified destination directory: " + entry.FullName);
                    }
                    entry.ExtractToFile(destination, true);
                }
                Logger.UtilLogger.logStackTrace("Unziped: " + file);
            }

        }
        /// <summary>
        /// CreateFromDirectory throws if save_location already exists.
        /// </summary>
        public static void Create(string folder, string save_location)
        {
            System.IO.Compression.ZipFile.CreateFromDirectory(folder, save_location);
        }

        private static void RemoveEmptyFiles(ZipArchive zip)
        {
            /*ZIP Archive can not get in the way of emptied zip files emptied*/
            List<System.IO.Compression.ZipArchiveEntry> remove_entries = new List<ZipArchiveEntry>();
            foreach (var entry in zip.Entries)
            {
                if (entry.Name == "")
                {
                    remove_entries.Add(entry);
                }
            }
            // Entries are collected first and deleted afterwards, since deleting while enumerating
            // Entries would change the collection being iterated.
            foreach (var entry in remove_entries)
            {
                entry.Delete();
            }
        }
    }
}
