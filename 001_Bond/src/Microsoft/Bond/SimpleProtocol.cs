namespace Microsoft.Bond
{
    using System;
    using System.IO;

    /// <summary>
    /// The untagged simple protocol: every field in schema order, no field headers and no BT_STOP,
    /// no element types. Integers are fixed width little-endian; string byte counts and container
    /// counts are uint32 in version 1 and varints in version 2.
    /// </summary>
    [CLSCompliant(false)]
    public class SimpleProtocolReader : IProtocolReader
    {
        readonly InputStream m_input;
        readonly ushort m_version;

        public SimpleProtocolReader(Stream stream)
            : this(stream, 1)
        { }

        public SimpleProtocolReader(Stream stream, ushort version)
        {
            m_input = new InputStream(stream);
            m_version = version;
        }

        bool VarintCounts
        {
            get { return m_version == 2; }
        }

        public bool HasCapability(Protocol capability)
        {
            return false;
        }

        public IProtocolReader Clone()
        {
            return new SimpleProtocolReader(m_input.CloneStream(), m_version);
        }

        public void ReadStructBegin()
        { }

        public void ReadStructBegin(bool reserved)
        { }

        public void ReadStructEnd()
        { }

        /// <summary>
        /// The payload has no field headers; read it through ProtocolHelper.CreateReader with its
        /// schema to see fields.
        /// </summary>
        public void ReadFieldBegin(out BondDataType type, out ushort id)
        {
            throw new NotSupportedException("The simple protocol is untagged.");
        }

        public void ReadFieldEnd()
        { }

        public bool ReadFieldOmitted()
        {
            return false;
        }

        public void ReadContainerBegin(out uint count, out BondDataType elementType)
        {
            elementType = BondDataType.BT_UNAVAILABLE;
            count = m_input.ReadCount(VarintCounts);
        }

        public void ReadContainerBegin(out uint count, out BondDataType keyType, out BondDataType valueType)
        {
            keyType = valueType = BondDataType.BT_UNAVAILABLE;
            count = m_input.ReadCount(VarintCounts);
        }

        public void ReadContainerEnd()
        { }

        public string ReadString()
        {
            return m_input.ReadString(VarintCounts);
        }

        public int ReadInt32()
        {
            return (int)m_input.ReadFixed(4);
        }

        public long ReadInt64()
        {
            return (long)m_input.ReadFixed(8);
        }

        public double ReadDouble()
        {
            return m_input.ReadDouble();
        }

        /// <summary>
        /// Only values whose size the type alone tells: strings and numbers.
        /// </summary>
        public void Skip(BondDataType type)
        {
            ReadHelper.Skip(this, type);
        }
    }

    [CLSCompliant(false)]
    public class SimpleProtocolWriter : IProtocolWriter, IHeaderWriter
    {
        readonly OutputStream m_output;
        readonly ushort m_version;

        public SimpleProtocolWriter(Stream stream)
            : this(stream, 1)
        { }

        public SimpleProtocolWriter(Stream stream, ushort version)
        {
            m_output = new OutputStream(stream);
            m_version = version;
        }

        bool VarintCounts
        {
            get { return m_version == 2; }
        }

        void IHeaderWriter.WriteHeader()
        {
            m_output.WriteHeader(ProtocolType.SIMPLE_PROTOCOL, m_version);
        }

        public IProtocolWriter GetPass0Writer()
        {
            return null;
        }

        public void EndDoublePass()
        { }

        public bool MayOmitFields
        {
            get { return false; }
        }

        public void WriteStructBegin(Metadata metadata, bool isBase, bool reserved)
        { }

        public void WriteStructEnd(bool isBase)
        { }

        public void WriteFieldBegin(BondDataType type, ushort id, Metadata metadata)
        { }

        public void WriteFieldOmitted(BondDataType type, ushort id, Metadata metadata)
        { }

        public void WriteFieldEnd()
        { }

        public void WriteContainerBegin(uint count, BondDataType elementType)
        {
            m_output.WriteCount(count, VarintCounts);
        }

        public void WriteContainerBegin(uint count, BondDataType keyType, BondDataType valueType)
        {
            m_output.WriteCount(count, VarintCounts);
        }

        public void WriteContainerEnd()
        { }

        public void WriteString(string value)
        {
            m_output.WriteString(value, VarintCounts);
        }

        public void WriteInt32(int value)
        {
            m_output.WriteFixed((ulong)value, 4);
        }

        public void WriteInt64(long value)
        {
            m_output.WriteFixed((ulong)value, 8);
        }

        public void WriteDouble(double value)
        {
            m_output.WriteDouble(value);
        }
    }
}
