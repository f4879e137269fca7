namespace Microsoft.Bond.Json
{
    /// <summary>
    /// The token kinds of a JSON text.
    /// </summary>
    internal enum TokenType
    {
        None,
        StartObject,
        EndObject,
        StartArray,
        EndArray,
        PropertyName,
        String,
        Integer,
        Float,
        Boolean,
        Null,
    }
}
