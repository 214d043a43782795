/*
 * Declares the contract for entries that export themselves as CSV and XML text.
 */
namespace GaltaRa.Databases.General
{
    public interface IDatabaseEntry
    {
        string ToCsvString();
        string ToXmlString();
    }
}
