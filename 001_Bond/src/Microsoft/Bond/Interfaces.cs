namespace Microsoft.Bond
{
    using System;

    /// <summary>
    /// A struct that writes its fields to a protocol writer and reads them back.
    /// </summary>
    public interface IBondSerializable
    {
        void Write(IProtocolWriter writer);
        void Read(IProtocolReader reader);
    }

    /// <summary>
    /// Marks generated structs; nothing is called through it.
    /// </summary>
    public interface IGenericSerializer
    {
    }

    /// <summary>
    /// Reads a payload. A tagged reader gives each field's type and id; an untagged one gives the
    /// fields in schema order and BT_UNAVAILABLE for container element types.
    /// </summary>
    [CLSCompliant(false)]
    public interface IProtocolReader
    {
        bool HasCapability(Protocol capability);

        /// <summary>
        /// A reader of a copy of the stream that reads the same bytes again from this position.
        /// </summary>
        IProtocolReader Clone();

        void ReadStructBegin();

        /// <summary>
        /// The form the tagged Read calls; the generated code always passes true.
        /// </summary>
        void ReadStructBegin(bool reserved);
        void ReadStructEnd();

        /// <summary>
        /// Gives BT_STOP or BT_STOP_BASE at the end of a struct or of its base part.
        /// </summary>
        void ReadFieldBegin(out BondDataType type, out ushort id);
        void ReadFieldEnd();
        bool ReadFieldOmitted();

        void ReadContainerBegin(out uint count, out BondDataType elementType);
        void ReadContainerBegin(out uint count, out BondDataType keyType, out BondDataType valueType);
        void ReadContainerEnd();

        string ReadString();
        int ReadInt32();
        long ReadInt64();
        double ReadDouble();

        /// <summary>
        /// Reads past one value of the given type.
        /// </summary>
        void Skip(BondDataType type);
    }

    /// <summary>
    /// Writes a payload. Generated code asks GetPass0Writer before the outermost struct; when it
    /// gets a writer, it writes the struct to it, then to this writer, then calls EndDoublePass.
    /// </summary>
    [CLSCompliant(false)]
    public interface IProtocolWriter
    {
        IProtocolWriter GetPass0Writer();
        void EndDoublePass();

        bool MayOmitFields { get; }

        /// <summary>
        /// isBase marks the base part of a derived struct; the generated code always passes true
        /// for the last argument.
        /// </summary>
        void WriteStructBegin(Metadata metadata, bool isBase, bool reserved);
        void WriteStructEnd(bool isBase);

        void WriteFieldBegin(BondDataType type, ushort id, Metadata metadata);
        void WriteFieldOmitted(BondDataType type, ushort id, Metadata metadata);
        void WriteFieldEnd();

        void WriteContainerBegin(uint count, BondDataType elementType);
        void WriteContainerBegin(uint count, BondDataType keyType, BondDataType valueType);
        void WriteContainerEnd();

        void WriteString(string value);
        void WriteInt32(int value);
        void WriteInt64(long value);
        void WriteDouble(double value);
    }
}
