/*
 * Base for simulator configurations: subclasses fill the two protected directory lists in Read,
 * and callers get read-only views of them.
 */
using System.Collections.Generic;

namespace GaltaRa.Common.FlightSimulator.Config
{
    public abstract class SimConfig
    {
        #region [Public Fields]

        /// <summary>
        /// The wrapper reads the live list, so later additions show through it.
        /// </summary>
        public IReadOnlyList<string> SimObjectDirectories { get { return simobjectDirectories.AsReadOnly(); } }

        public IReadOnlyList<string> SceneryDirectories { get { return sceneryDirectories.AsReadOnly(); } }

        #endregion

        #region [Protected Fields]

        protected List<string> simobjectDirectories = new List<string>();

        protected List<string> sceneryDirectories = new List<string>();

        #endregion

        protected abstract void Read();
    }
}
