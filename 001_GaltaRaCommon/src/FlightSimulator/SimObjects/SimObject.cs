#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GaltaRa.Common.FlightSimulator.SimObjects.Enum;
using GaltaRa.Common.FlightSimulator.SimObjects.OCI;

#endregion

namespace GaltaRa.Common.FlightSimulator.SimObjects {
    /// <summary>
    /// Represents a SimObject.
    /// </summary>
    public abstract class SimObject {
        public AircraftCFG CFG { get; protected set; }

        /// <summary>
        /// Gets the Air files. Can be null.
        /// </summary>
        /// <value>
        /// The Air files. Can be null.
        /// </value>
        public List<string> AirFiles { get; protected set; }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>The category.</value>
        public Category Category => CFG.Category;

        /// <summary>
        /// Gets the directory.
        /// </summary>
        /// <value>The directory.</value>
        public string Directory {
            get {
                // A missing configuration or a failing Folder read yields an empty string instead
                // of an exception.
                try {
                    return CFG.Folder;
                } catch {
                    return "";
                }
            }
        }

        /// <summary>
        /// Gets or sets the models.
        /// </summary>
        /// <value>The models.</value>
        public List<Model> Models { get; protected set; } = new List<Model>();

        /// <summary>
        /// Gets or sets the OCI informations.
        /// </summary>
        public OCISimObjectInformation OCIInformation { get; set; }

        /// <summary>
        /// Updates an OCI information.
        /// </summary>
        /// <param name="modelDBEntryID">The model database entry identifier.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void UpdateOCIInformation(string modelDBEntryID, OCIInformationType key, object value) {
            switch(key) {
                case OCIInformationType.ID:
                    // Single throws when no entry, or more than one entry, has this ID, so an
                    // unknown or duplicated ID fails before anything is saved.
                    OCIInformation.Entries.Where(n => n.ID == modelDBEntryID).Single().ID = value.ToString();
                    break;
                case OCIInformationType.VERSION:
                    OCIInformation.Entries.Where(n => n.ID == modelDBEntryID).Single().Version = value.ToString();
                    break;
                case OCIInformationType.LOCAL_TEXTURE:
                    // The flag cases unbox with a cast, so the value must be a boxed bool or the
                    // call throws.
                    OCIInformation.Entries.Where(n => n.ID == modelDBEntryID).Single().LocalTextures = (bool)value;
                    break;
                case OCIInformationType.DYNAMIC_LIGHT:
                    OCIInformation.Entries.Where(n => n.ID == modelDBEntryID).Single().DynamicLight = (bool)value;
                    break;
                case OCIInformationType.MOEDEL_FOLDER:
                    OCIInformation.Entries.Where(n => n.ID == modelDBEntryID).Single().Modelfolder = value.ToString();
                    break;
                case OCIInformationType.AIR_FILE:
                    OCIInformation.Entries.Where(n => n.ID == modelDBEntryID).Single().AirFile = value.ToString();
                    break;
                case OCIInformationType.DEVELOPER:
                    OCIInformation.Entries.Where(n => n.ID == modelDBEntryID).Single().Developer = value.ToString();
                    break;
                case OCIInformationType.ALPHA_CONVERSION:
                    OCIInformation.Entries.Where(n => n.ID == modelDBEntryID).Single().AlphaConversion = (bool)value;
                    break;
                case OCIInformationType.LIGHTMAPFROMALPHA:
                    OCIInformation.Entries.Where(n => n.ID == modelDBEntryID).Single().LMFromAlpha = (bool)value;
                    break;
            }
            // Every update is saved at once, including a key that no case handles, which changes
            // nothing but still saves.
            this.OCIInformation.Save();
        }

        /// <summary>
        /// Update version to newest of SounAI.
        /// </summary>
        /// <param name="version">The version.</param>
        public void UpdateOCISoundAIInformation(double version) {
            // Invariant culture keeps the decimal point fixed, so 1.5 is always written as "1.5"
            // and never as "1,5" under other locales.
            this.OCIInformation.SOUNDAI.s_Version = version.ToString(CultureInfo.InvariantCulture);
            this.OCIInformation.Save();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString() {
            // An empty Directory splits into one element, so the method returns it as it is.
            string[] splittedPath = Directory.Split('\\');
            if(splittedPath.Length < 2) {
                return Directory;
            }
            // Only the last two folder names are shown, so "C:\\SimObjects\\Airplanes\\B737" gives
            // "Airplanes\\B737".
            return splittedPath[splittedPath.Length - 2] + "\\" + splittedPath.Last();
        }
    }
}
