namespace Microsoft.Bond
{
    using System;
    using System.IO;

    // The Mafia binary protocol, this library's own tagged format (version 1 only):
    // - struct: its fields, then one byte BT_STOP (BT_STOP_BASE after a base part).
    // - field: one byte type, then the id as uint16 little-endian. An omitted field writes nothing.
    // - int32: 4 bytes; int64: 8 bytes; double: 8 bytes IEEE 754; all little-endian.
    // - string: byte count as uint32 little-endian, then the UTF-8 bytes.
    // - list: one byte element type, then the count as uint32 little-endian, then the elements.
    // - map: one byte key type, one byte value type, the count as uint32, then key, value, ...
    // - a struct in a field or container: its fields and BT_STOP, nothing before it.

    [CLSCompliant(false)]
    public class MafiaBinaryProtocolReader : IProtocolReader
    {
        readonly InputStream m_input;

        public MafiaBinaryProtocolReader(Stream stream)
        {
            m_input = new InputStream(stream);
        }

        public bool HasCapability(Protocol capability)
        {
            return capability == Protocol.TAGGED || capability == Protocol.CAN_OMIT_FIELDS;
        }

        public IProtocolReader Clone()
        {
            return new MafiaBinaryProtocolReader(m_input.CloneStream());
        }

        public void ReadStructBegin()
        { }

        public void ReadStructBegin(bool reserved)
        { }

        public void ReadStructEnd()
        { }

        public void ReadFieldBegin(out BondDataType type, out ushort id)
        {
            type = (BondDataType)m_input.ReadByte();
            id = 0;

            if (type != BondDataType.BT_STOP && type != BondDataType.BT_STOP_BASE)
            {
                id = (ushort)m_input.ReadFixed(2);
            }
        }

        public void ReadFieldEnd()
        { }

        public bool ReadFieldOmitted()
        {
            return false;
        }

        public void ReadContainerBegin(out uint count, out BondDataType elementType)
        {
            elementType = (BondDataType)m_input.ReadByte();
            count = m_input.ReadCount(false);
        }

        public void ReadContainerBegin(out uint count, out BondDataType keyType, out BondDataType valueType)
        {
            keyType = (BondDataType)m_input.ReadByte();
            valueType = (BondDataType)m_input.ReadByte();
            count = m_input.ReadCount(false);
        }

        public void ReadContainerEnd()
        { }

        public string ReadString()
        {
            return m_input.ReadString(false);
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

        public void Skip(BondDataType type)
        {
            ReadHelper.Skip(this, type);
        }
    }

    [CLSCompliant(false)]
    public class MafiaBinaryProtocolWriter : IProtocolWriter, IHeaderWriter
    {
        readonly OutputStream m_output;

        public MafiaBinaryProtocolWriter(Stream stream)
        {
            m_output = new OutputStream(stream);
        }

        void IHeaderWriter.WriteHeader()
        {
            m_output.WriteHeader(ProtocolType.MAFIA_PROTOCOL, 1);
        }

        public IProtocolWriter GetPass0Writer()
        {
            return null;
        }

        public void EndDoublePass()
        { }

        public bool MayOmitFields
        {
            get { return true; }
        }

        public void WriteStructBegin(Metadata metadata, bool isBase, bool reserved)
        { }

        public void WriteStructEnd(bool isBase)
        {
            m_output.WriteByte((byte)(isBase ? BondDataType.BT_STOP_BASE : BondDataType.BT_STOP));
        }

        public void WriteFieldBegin(BondDataType type, ushort id, Metadata metadata)
        {
            m_output.WriteByte((byte)type);
            m_output.WriteFixed(id, 2);
        }

        public void WriteFieldOmitted(BondDataType type, ushort id, Metadata metadata)
        { }

        public void WriteFieldEnd()
        { }

        public void WriteContainerBegin(uint count, BondDataType elementType)
        {
            m_output.WriteByte((byte)elementType);
            m_output.WriteCount(count, false);
        }

        public void WriteContainerBegin(uint count, BondDataType keyType, BondDataType valueType)
        {
            m_output.WriteByte((byte)keyType);
            m_output.WriteByte((byte)valueType);
            m_output.WriteCount(count, false);
        }

        public void WriteContainerEnd()
        { }

        public void WriteString(string value)
        {
            m_output.WriteString(value, false);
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
