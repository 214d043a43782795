/*
 * Names three kinds of entry: add key, remove key, remove section.
 */
namespace GaltaRa.Databases.Models
{
    public enum CfGDBEntryType
    {
        ADD_KEY,
        REMOVE_KEY,
        REMOVE_SECTION
    }
}
