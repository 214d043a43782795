/*
 * Lists twenty-seven column names for aircraft model data, numbered from ID at 0 to URLS at 26.
 */
namespace GaltaRa.Databases.Models
{
    /// <summary>
    /// No access modifier, so the enum is internal to its assembly.
    /// </summary>
    enum Header
    {
        ID,
        OLD_IDS,
        SID,
        OLD_SIDS,
        SIMOBJECT_FOLDER_NAME,
        PLANSPOTTERS_REGEX,
        ISHEAVY,
        MODEL_FOLDER_NAME,
        MODEL_FILE_NAME,
        FS_VERSIONS,
        CONVERTED,
        FREEWARE,
        TEXTURE_NAMES,
        VERSION,
        ARCHIV_LOCATION_MDL,
        ARCHIV_LOCATION_AIR,
        ARCHIV_LOCATION_CFG,
        SOUND_ALIAS,
        ARCHIVE_LOCATION_GLOBAL_TEXTURE,
        ARCHIVE_LOCATION_LOCAL_TEXTURE,
        ARCHIVE_LOCATION_DYNAMICLIGHT_CONVERSION_TEXTURE,
        ARCHIVE_LOCATION_EFFECTS,
        ARCHIVE_LOCATION_SCRIPTS,
        OCI_CONVERSION_DATA,
        ARCHIVES,
        ARCHIVESUBFOLDER,
        URLS
    }
}
