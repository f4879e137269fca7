namespace Microsoft.Bond
{
    using System.IO;

    /// <summary>
    /// A marshaled payload names its protocol: 2 bytes protocol type and 2 bytes version, both
    /// little-endian, then the struct in that protocol.
    /// </summary>
    public static class Marshaler
    {
        /// <summary>
        /// writer must be one of this library's writers, as the header goes to its stream.
        /// </summary>
        public static void Marshal<T>(T obj, IProtocolWriter writer)
            where T : IBondSerializable
        {
            ((IHeaderWriter)writer).WriteHeader();
            obj.Write(writer);
        }

        public static void Unmarshal<T>(Stream stream, T obj)
            where T : IBondSerializable
        {
            obj.Read(CreateReader(stream));
        }

        /// <summary>
        /// schema describes the payload; an untagged payload is read through it.
        /// </summary>
        public static void Unmarshal<T>(Stream stream, SchemaDef schema, T obj)
            where T : IBondSerializable
        {
            obj.Read(ProtocolHelper.CreateReader(CreateReader(stream), schema));
        }

        static IProtocolReader CreateReader(Stream stream)
        {
            var input = new InputStream(stream);
            var protocol = (ProtocolType)input.ReadFixed(2);
            return ProtocolHelper.CreateReader(protocol, stream, (ushort)input.ReadFixed(2));
        }
    }

    /// <summary>
    /// Implemented by the writers of this library: writes the marshaled header to the stream.
    /// </summary>
    internal interface IHeaderWriter
    {
        void WriteHeader();
    }
}
