public enum DatabaseErrorCode
{
    /// <summary>
    /// With None at 0, a default DatabaseErrorCode means success.
    /// </summary>
    None, // success
    Unknown, // error with no known error code
    DocumentNotFound, // when we fetch a document and get back no data and no error
    FacebookDuplicateID, // when a save document has the same facebook ID as an existing one
}
