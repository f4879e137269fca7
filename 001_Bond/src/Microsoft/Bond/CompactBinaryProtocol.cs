namespace Microsoft.Bond
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Compact binary, versions 1 and 2. Version 2 puts each struct's length before it, and the
    /// shorter list header for counts below 7.
    /// </summary>
    [CLSCompliant(false)]
    public class CompactBinaryProtocolReader : IProtocolReader
    {
        readonly InputStream m_input;
        readonly ushort m_version;

        public CompactBinaryProtocolReader(Stream stream)
            : this(stream, 1)
        { }

        public CompactBinaryProtocolReader(Stream stream, ushort version)
        {
            m_input = new InputStream(stream);
            m_version = version;
        }

        public bool HasCapability(Protocol capability)
        {
            return capability == Protocol.TAGGED || capability == Protocol.CAN_OMIT_FIELDS;
        }

        public IProtocolReader Clone()
        {
            return new CompactBinaryProtocolReader(m_input.CloneStream(), m_version);
        }

        public void ReadStructBegin()
        {
            ReadStructBegin(true);
        }

        public void ReadStructBegin(bool reserved)
        {
            if (m_version == 2)
            {
                m_input.ReadVarUInt32();
            }
        }

        public void ReadStructEnd()
        { }

        public void ReadFieldBegin(out BondDataType type, out ushort id)
        {
            int header = m_input.ReadByte();
            type = (BondDataType)(header & 0x1f);
            id = (ushort)(header >> 5);

            if (id == 6)
            {
                id = m_input.ReadByte();
            }
            else if (id == 7)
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
            int header = m_input.ReadByte();
            elementType = (BondDataType)(header & 0x1f);
            count = (m_version == 2 && header >> 5 != 0) ? (uint)(header >> 5) - 1 : m_input.ReadVarUInt32();
        }

        public void ReadContainerBegin(out uint count, out BondDataType keyType, out BondDataType valueType)
        {
            keyType = (BondDataType)m_input.ReadByte();
            valueType = (BondDataType)m_input.ReadByte();
            count = m_input.ReadVarUInt32();
        }

        public void ReadContainerEnd()
        { }

        public string ReadString()
        {
            return m_input.ReadString(true);
        }

        public int ReadInt32()
        {
            uint value = m_input.ReadVarUInt32();
            return (int)(value >> 1) ^ -(int)(value & 1);
        }

        public long ReadInt64()
        {
            ulong value = m_input.ReadVarUInt64();
            return (long)(value >> 1) ^ -(long)(value & 1);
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
    public class CompactBinaryProtocolWriter : IProtocolWriter, IHeaderWriter
    {
        readonly OutputStream m_output;
        readonly ushort m_version;

        /// <summary>
        /// Version 2: the struct lengths in the order the structs begin. The pass-0 writer fills
        /// in each length when its struct ends (m_open holds the indexes of the structs still
        /// open, and an entry holds its struct's start until then); this writer then takes them in
        /// order. Set from GetPass0Writer to EndDoublePass.
        /// </summary>
        List<uint> m_lengths;
        int m_nextLength;
        Stack<int> m_open;

        public CompactBinaryProtocolWriter(Stream stream)
            : this(stream, 1)
        { }

        public CompactBinaryProtocolWriter(Stream stream, ushort version)
        {
            m_output = new OutputStream(stream);
            m_version = version;
        }

        void IHeaderWriter.WriteHeader()
        {
            m_output.WriteHeader(ProtocolType.COMPACT_PROTOCOL, m_version);
        }

        /// <summary>
        /// Version 2 only, and only for the outermost struct: null while a double pass is on.
        /// </summary>
        public IProtocolWriter GetPass0Writer()
        {
            if (m_version != 2 || m_open != null || m_lengths != null)
            {
                return null;
            }

            m_nextLength = 0;
            m_lengths = new List<uint>();
            return new CompactBinaryProtocolWriter(null, 2) { m_lengths = m_lengths, m_open = new Stack<int>() };
        }

        public void EndDoublePass()
        {
            m_lengths = null;
        }

        public bool MayOmitFields
        {
            get { return true; }
        }

        public void WriteStructBegin(Metadata metadata, bool isBase, bool reserved)
        {
            if (m_version != 2 || isBase)
            {
                return;
            }

            if (m_open != null)
            {
                m_open.Push(m_lengths.Count);
                m_lengths.Add((uint)m_output.Count);
            }
            else
            {
                m_output.WriteVarUInt64(m_lengths[m_nextLength++]);
            }
        }

        public void WriteStructEnd(bool isBase)
        {
            m_output.WriteByte((byte)(isBase ? BondDataType.BT_STOP_BASE : BondDataType.BT_STOP));

            if (m_open != null && !isBase)
            {
                int index = m_open.Pop();
                uint length = (uint)m_output.Count - m_lengths[index];
                m_lengths[index] = length;

                // The length's own bytes precede the struct, inside any enclosing struct.
                m_output.WriteVarUInt64(length);
            }
        }

        public void WriteFieldBegin(BondDataType type, ushort id, Metadata metadata)
        {
            if (id <= 5)
            {
                m_output.WriteByte((byte)(id << 5 | (int)type));
            }
            else if (id <= 0xff)
            {
                m_output.WriteByte((byte)(0xc0 | (int)type));
                m_output.WriteByte((byte)id);
            }
            else
            {
                m_output.WriteByte((byte)(0xe0 | (int)type));
                m_output.WriteFixed(id, 2);
            }
        }

        public void WriteFieldOmitted(BondDataType type, ushort id, Metadata metadata)
        { }

        public void WriteFieldEnd()
        { }

        public void WriteContainerBegin(uint count, BondDataType elementType)
        {
            if (m_version == 2 && count < 7)
            {
                m_output.WriteByte((byte)((count + 1) << 5 | (uint)elementType));
            }
            else
            {
                m_output.WriteByte((byte)elementType);
                m_output.WriteVarUInt64(count);
            }
        }

        public void WriteContainerBegin(uint count, BondDataType keyType, BondDataType valueType)
        {
            m_output.WriteByte((byte)keyType);
            m_output.WriteByte((byte)valueType);
            m_output.WriteVarUInt64(count);
        }

        public void WriteContainerEnd()
        { }

        public void WriteString(string value)
        {
            m_output.WriteString(value, true);
        }

        public void WriteInt32(int value)
        {
            m_output.WriteVarUInt64((uint)(value << 1 ^ value >> 31));
        }

        public void WriteInt64(long value)
        {
            m_output.WriteVarUInt64((ulong)(value << 1 ^ value >> 63));
        }

        public void WriteDouble(double value)
        {
            m_output.WriteDouble(value);
        }
    }
}
