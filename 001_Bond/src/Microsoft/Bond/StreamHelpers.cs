namespace Microsoft.Bond
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// The byte-level writing the protocol writers share. Bytes go straight to the stream, at its
    /// position and unbuffered, and the stream's own exceptions pass through. A writable MemStream
    /// takes its fast methods. Without a stream, the bytes are only counted (the pass-0 writer).
    /// </summary>
    internal sealed class OutputStream
    {
        readonly Stream m_stream;
        readonly MemStream m_mem;
        readonly byte[] m_buffer = new byte[10];

        public long Count;

        public OutputStream(Stream stream)
        {
            m_stream = stream;
            m_mem = stream as MemStream;

            // A read-only MemStream goes through Write, which throws.
            if (m_mem != null && !m_mem.CanWrite)
            {
                m_mem = null;
            }
        }

        public void WriteByte(byte value)
        {
            if (m_mem != null) { m_mem.WriteDirect(value); }
            else if (m_stream != null) { m_stream.WriteByte(value); }
            else { Count++; }
        }

        void WriteBytes(byte[] buffer, int count)
        {
            if (m_mem != null) { m_mem.WriteDirect(buffer, 0, count); }
            else if (m_stream != null) { m_stream.Write(buffer, 0, count); }
            else { Count += count; }
        }

        public void WriteVarUInt64(UInt64 value)
        {
            if (m_mem != null)
            {
                m_mem.WriteVarUInt64(value);
            }
            else
            {
                WriteBytes(m_buffer, IntegerHelper.EncodeVarUInt64(m_buffer, value, 0));
            }
        }

        /// <summary>
        /// The low size bytes of value, little-endian.
        /// </summary>
        public void WriteFixed(UInt64 value, int size)
        {
            for (int i = 0; i < size; ++i, value >>= 8)
            {
                m_buffer[i] = (byte)value;
            }

            WriteBytes(m_buffer, size);
        }

        public void WriteDouble(double value)
        {
            WriteFixed((UInt64)BitConverter.DoubleToInt64Bits(value), 8);
        }

        /// <summary>
        /// A count as a varint or as a uint32.
        /// </summary>
        public void WriteCount(UInt32 count, bool varint)
        {
            if (varint) { WriteVarUInt64(count); } else { WriteFixed(count, 4); }
        }

        /// <summary>
        /// The UTF-8 byte count, then the bytes; null is written as the empty string.
        /// </summary>
        public void WriteString(string value, bool varintCount)
        {
            value = value ?? string.Empty;
            int count = Encoding.UTF8.GetByteCount(value);
            WriteCount((UInt32)count, varintCount);

            if (m_mem != null) { m_mem.WriteString(value, count); }
            else if (m_stream != null) { m_stream.Write(Encoding.UTF8.GetBytes(value), 0, count); }
            else { Count += count; }
        }

        public void WriteHeader(ProtocolType protocol, UInt16 version)
        {
            WriteFixed((UInt16)protocol, 2);
            WriteFixed(version, 2);
        }
    }

    /// <summary>
    /// The byte-level reading the protocol readers share; EndOfStreamException when the stream
    /// ends inside a value. A MemStream takes its fast methods.
    /// </summary>
    internal sealed class InputStream
    {
        readonly MemStream m_mem;
        readonly byte[] m_buffer = new byte[8];

        public readonly Stream Stream;

        public InputStream(Stream stream)
        {
            Stream = stream;
            m_mem = stream as MemStream;
        }

        public byte ReadByte()
        {
            int value = (m_mem != null) ? m_mem.ReadByteDirect() : Stream.ReadByte();
            if (value < 0)
            {
                ProtocolHelper.ThrowReadPastEof();
            }

            return (byte)value;
        }

        void ReadBytes(byte[] buffer, int count)
        {
            for (int offset = 0; offset < count; )
            {
                int read = Stream.Read(buffer, offset, count - offset);
                if (read <= 0)
                {
                    ProtocolHelper.ThrowReadPastEof();
                }

                offset += read;
            }
        }

        public UInt32 ReadVarUInt32()
        {
            return (m_mem != null) ? m_mem.ReadVarUInt32() : IntegerHelper.ReadVarInt32(Stream);
        }

        public UInt64 ReadVarUInt64()
        {
            return (m_mem != null) ? m_mem.ReadVarUInt64() : IntegerHelper.ReadVarInt64(Stream);
        }

        public UInt64 ReadFixed(int size)
        {
            ReadBytes(m_buffer, size);

            UInt64 value = 0;
            while (size-- > 0)
            {
                value = (value << 8) | m_buffer[size];
            }

            return value;
        }

        public double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble((long)ReadFixed(8));
        }

        public UInt32 ReadCount(bool varint)
        {
            return varint ? ReadVarUInt32() : (UInt32)ReadFixed(4);
        }

        public string ReadString(bool varintCount)
        {
            int count = (int)ReadCount(varintCount);
            if (m_mem != null)
            {
                return m_mem.ReadString(count);
            }

            var bytes = new byte[count];
            ReadBytes(bytes, count);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// A read-only copy of the stream at the same position, for Clone.
        /// </summary>
        public Stream CloneStream()
        {
            return ProtocolHelper.CloneStream(Stream, true);
        }
    }
}
