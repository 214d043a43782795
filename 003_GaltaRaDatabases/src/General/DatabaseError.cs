namespace GaltaRa.Databases.General
{
    /// <summary>
    /// One problem found while reading database text: where it is, what kind and which code, and
    /// the text that caused it. Column and Row stay zero unless the producer sets them.
    /// </summary>
    [global::System.Serializable]
    public class DatabaseError
    {
        public DatabaseErrorType Type { get; set; }
        public DatabaseErrorCode Code { get; set; }
        public string Message { get; set; }
        public int Column { get; set; }
        public int Row { get; set; }
    }
}
