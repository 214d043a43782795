/*
 * Plain holder for a key name, its current and recommended values, and a message.
 */
using GaltaRa.Utilities.General;

namespace GaltaRa.Common.Errors
{
    public class FltsimEntryError
    {
        public string KeyName { get; set; }
        public string CurrentValue { get; set; }
        public string RecommendedValue { get; set; }
        public string Message { get; set; }
    }
}
