/*
 * MemStream keeps bytes in one growable array with a separate logical length and cursor. It adds
 * internal helpers for fixed-width little-endian integers, variable-length integers and strings,
 * which protocol code can call directly without the public Stream checks. Writes grow the array
 * through EnsureCapacity and raise the length only when the cursor moves past it. Reads that need
 * a fixed number of bytes throw EndOfStreamException through ProtocolHelper when too few remain.
 * After SetReadOnly, writes are refused, and ReadBytesDirect and read-only cloning hand out the
 * same array instead of copies. ProtocolHelper builds a protocol reader or writer from a
 * ProtocolType and optional version, and clones streams: file streams by reopening the OS handle
 * for reading, memory-backed ones by copying into a MemStream.
 */
namespace Microsoft.Bond
{
    using System;
    using System.IO;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Runtime.InteropServices;
    using Microsoft.Win32.SafeHandles;

    #region MemStream

    /// <summary>
    /// An optimized MemoryStream-like stream that can be read concurrently from other threads after becoming read-only.
    /// </summary>
    [CLSCompliant(false)]
    public sealed class MemStream : Stream
    {
        #region Constants

        /// <summary>
        /// Capacity in bytes allocated by the parameterless constructor; the cloning constructor
        /// also uses it as the minimum capacity when it makes a writable copy of a non-MemStream
        /// source.
        /// </summary>
        const int DefaultInitialSize = 4 * 1024;
        /// <summary>
        /// Reads shorter than this many bytes copy with a plain loop in ReadDirect; longer ones use
        /// Buffer.BlockCopy.
        /// </summary>
        const int MinBlockCopySize = 9;

        #endregion

        #region Data Members

        /// <summary>
        /// Backing array, whose length is the capacity and may exceed m_length. EnsureCapacity can
        /// replace it with a larger array, so code holding the old reference must switch to the one
        /// EnsureCapacity returns.
        /// </summary>
        byte[] m_data;
        /// <summary>
        /// Cursor. Seek does not bound it, so it can sit past m_length; there ReadDirect returns 0
        /// and the fixed-size reads throw.
        /// </summary>
        long m_position;
        /// <summary>
        /// Logical end of the data; bytes between this and m_data.Length are spare capacity.
        /// </summary>
        long m_length;
        /// <summary>
        /// Cleared only by Close; checked by the public Read, ReadByte, Write and SetLength through
        /// CheckReadable and CheckWritable.
        /// </summary>
        bool m_isOpen = true;
        /// <summary>
        /// One-way flag set by SetReadOnly or by the cloning constructor; no member clears it.
        /// </summary>
        bool m_readOnly;

        #endregion

        #region Properties

        public override bool CanRead
        {
            get { return m_isOpen; }
        }

        public override bool CanSeek
        {
            get { return m_isOpen; }
        }

        /// <summary>
        /// Becomes false after SetReadOnly even though reads keep working.
        /// </summary>
        public override bool CanWrite
        {
            get { return m_isOpen && !m_readOnly; }
        }

        public override long Length
        {
            get { return m_length; }
        }

        public override long Position
        {
            get { return m_position; }
            // The setter goes through Seek, so negative or past-end values are stored as given.
            set { Seek(value, SeekOrigin.Begin); }
        }

        #endregion

        #region Methods

        public MemStream()
        {
            // Length stays 0; only capacity is reserved.
            m_data = new byte[DefaultInitialSize];
        }

        /// <summary>
        /// The size zeroed bytes count as existing data: Length equals size and the cursor starts
        /// at 0.
        /// </summary>
        public MemStream(int size)
            : this(new byte[size], size, 0)
        { }

        /// <summary>
        /// Uses the caller's array itself as the backing store, with Length equal to data.Length.
        /// </summary>
        public MemStream(byte[] data)
            : this(data, data.Length, 0)
        { }

        public MemStream(byte[] data, int length)
            : this(data, length, 0)
        { }

        /// <summary>
        /// The cursor starts at the segment's Offset and Length is Offset + Count, so bytes before
        /// Offset stay reachable by seeking back. Example: Offset 4, Count 10 gives Position 4,
        /// Length 14.
        /// </summary>
        [CLSCompliant(false)]
        public MemStream(ArraySegment<byte> seg)
            : this(seg.Array, seg.Offset + seg.Count, seg.Offset)
        { }

        public MemStream(byte[] data, int length, int position)
        {
            // Only null data and a length beyond the array are rejected; position is not checked.
            if (null == data) { throw new ArgumentNullException("data"); }
            if (length > data.Length) { throw new ArgumentOutOfRangeException("length"); }

            this.m_data = data;
            this.m_length = length;
            this.m_position = position;
        }

        public override void Flush()
        { }

        /// <summary>
        /// No range check is made on the result. For End the cursor is Length + offset, e.g. Length
        /// 100 and offset -4 give 96.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:   m_position = offset; break;
                case SeekOrigin.Current: m_position += offset; break;
                case SeekOrigin.End:     m_position = Length + offset; break;
                default: throw new ArgumentException("Unknown origin value: " + origin);
            }

            return m_position;
        }

        /// <summary>
        /// Zeroes length and cursor but keeps m_data; later public reads and writes throw
        /// ObjectDisposedException, while the internal Direct methods do not check m_isOpen.
        /// </summary>
        public override void Close()
        {
            m_length = 0;
            m_position = 0;
            m_isOpen = false;
        }

        /// <summary>
        /// A larger length is made to fit through EnsureCapacity; a smaller one only moves m_length
        /// and pulls the cursor back to it.
        /// </summary>
        public override void SetLength(long newLength)
        {
            CheckWritable();

            if (newLength > m_length)
            {
                EnsureCapacity(newLength);
            }

            m_length = newLength;

            if (m_position > newLength)
            {
                m_position = newLength;
            }
        }

        /// <summary>
        /// Public entry points add the open and writable checks and then share the unchecked Direct
        /// implementations that protocol code calls directly.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            CheckWritable();
            WriteDirect(buffer, offset, count);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            CheckReadable();
            return ReadDirect(buffer, offset, count);
        }

        public override int ReadByte()
        {
            CheckReadable();

            if (m_position >= m_length)
                return -1;

            return ReadByteDirect();
        }

        /// <summary>
        /// From here on writes throw NotSupportedException, and ReadBytesDirect returns segments
        /// over m_data instead of copies.
        /// </summary>
        public void SetReadOnly()
        {
            m_readOnly = true;
        }

        /// <summary>
        /// Builds a MemStream with the source's position and length. The array is shared only when
        /// both the source MemStream and the new stream are read-only, since neither can then write
        /// to it.
        /// </summary>
        internal MemStream(Stream that, bool readOnly)
        {
            m_readOnly = readOnly;

            MemStream other = (that as MemStream);

            if (null != other)
            {
                if (other.m_readOnly && m_readOnly)
                {
                    m_data = other.m_data;
                    m_length = other.m_length;
                    m_position = other.m_position;
                }
                else
                {
                    // Otherwise a private array of the source's full capacity receives the first
                    // m_length bytes.
                    m_length = other.m_length;
                    m_position = other.m_position;
                    m_data = new byte[other.m_data.Length];
                    Buffer.BlockCopy(other.m_data, 0, m_data, 0, Math.Min(m_data.Length, (int)m_length));
                }
            }
            else
            {
                // For any other stream the whole content is read from offset 0 and the source's
                // cursor is put back afterwards. A read-only copy is sized to exactly Length; a
                // writable one gets at least DefaultInitialSize, e.g. a 100-byte source gets a
                // 4096-byte array.
                m_position = that.Position;
                m_length = that.Length;
                long initialSize = readOnly ? m_length : Math.Max(that.Length, DefaultInitialSize);
                m_data = new byte[initialSize];
                that.Seek(0, SeekOrigin.Begin);
                that.Read(m_data, 0, (int)m_length);
                that.Seek(m_position, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Grows to the larger of 1.5 times the current capacity and the requested size, copying
        /// the whole old array rather than only m_length bytes. Example: capacity 4096 asked for
        /// 5000 gives 6144; asked for 10000 gives 10000. From capacity 0 the 1.5 term is 0, so the
        /// request is used. Returns the current array, which callers must use in place of any
        /// m_data they read earlier.
        /// </summary>
        internal byte[] EnsureCapacity(long capacity)
        {
            var data = m_data;

            if (capacity > data.Length)
            {
                long newLength = data.Length * 3 / 2;
                if (newLength < capacity)
                {
                    newLength = capacity;
                }

                var oldData = data;
                data = new byte[newLength];

                // Note: using explicit loop for efficiency for small values
                if (oldData.Length < 32)
                {
                    for (var i = 0; i < oldData.Length; ++i)
                    {
                        data[i] = oldData[i];
                    }
                }
                else
                {
                    Buffer.BlockCopy(oldData, 0, data, 0, oldData.Length);
                }

                m_data = data;
            }

            return data;
        }

        /// <summary>
        /// Stores one byte at the cursor, growing first, and extends m_length only when the write
        /// goes past it, so overwriting inside existing data keeps the length.
        /// </summary>
        internal void WriteDirect(byte value)
        {
            long position = m_position;
            byte[] array = m_data;

            if (array.Length <= position + 1)
            {
                array = EnsureCapacity(position + 1);
            }

            array[position++] = value;
            m_position = position;

            if (position > m_length)
            {
                m_length = position;
            }
        }

        /// <summary>
        /// Same growth and length rule for a block; Buffer.BlockCopy throws if offset and count
        /// fall outside buffer.
        /// </summary>
        internal void WriteDirect(byte[] buffer, int offset, int count)
        {
            long position = m_position;
            long end = position + count;
            byte[] array = m_data;

            if (array.Length <= end)
            {
                array = EnsureCapacity(end);
            }

            Buffer.BlockCopy(buffer, offset, array, (int)position, count);
            m_position = end;

            if (end > m_length)
            {
                m_length = end;
            }
        }

        /// <summary>
        /// Clamps the request to the bytes left instead of throwing. Example: Length 10, cursor 8,
        /// count 5 gives end 10 and returns 2. With the cursor at or past Length, end stays at the
        /// cursor and 0 is returned.
        /// </summary>
        internal int ReadDirect(byte[] buffer, int offset, int count)
        {
            long position = m_position;
            long end = position + count;
            if (end > m_length)
            {
                end = Math.Max(position, m_length);
                count = (int)(end - position);
            }

            if (count < MinBlockCopySize)
            {
                // Note: using explicit loop for efficiency for small values
                var data = m_data;
                for (var i = 0; i < count; ++i)
                {
                    buffer[offset + i] = data[position + i];
                }
            }
            else
            {
                Buffer.BlockCopy(m_data, (int)position, buffer, offset, count);
            }

            m_position = end;

            return count;
        }

        /// <summary>
        /// The caller supplies count, the UTF-8 byte count of value; the array is grown to fit it
        /// and the cursor then moves by count, whatever the encoder actually wrote.
        /// </summary>
        internal void WriteString(string value, int count)
        {
            var end = m_position + count;
            var data = m_data;

            if (data.Length <= end)
            {
                EnsureCapacity(end);
            }

            // Writes into m_data rather than the local data, because EnsureCapacity may have
            // replaced the array.
            Encoding.UTF8.GetBytes(value, 0, value.Length, m_data, (int)m_position);

            m_position += count;

            if (m_position > m_length)
            {
                m_length = m_position;
            }
        }

        /// <summary>
        /// Same pattern as WriteString, with count the UTF-16 little-endian byte count that
        /// Encoding.Unicode produces.
        /// </summary>
        internal void WriteWString(string value, int count)
        {
            var end = m_position + count;
            var data = m_data;

            if (data.Length <= end)
            {
                EnsureCapacity(end);
            }

            Encoding.Unicode.GetBytes(value, 0, value.Length, m_data, (int)m_position);

            m_position += count;

            if (m_position > m_length)
            {
                m_length = m_position;
            }
        }

        /// <summary>
        /// Checks that count bytes remain before moving the cursor, so a short stream throws
        /// EndOfStreamException with the cursor unchanged.
        /// </summary>
        internal string ReadString(int count)
        {
            var position = m_position;
            var end = position + count;

            if (end > m_length)
            {
                ProtocolHelper.ThrowReadPastEof();
            }

            m_position = end;

            return Encoding.UTF8.GetString(m_data, (int)position, count);
        }

        /// <summary>
        /// Same bounds rule as ReadString, decoding UTF-16 little-endian from a temporary copy of
        /// the bytes.
        /// </summary>
        internal string ReadWString(int count)
        {
            var position = m_position;
            var end = position + count;

            if (end > m_length)
            {
                ProtocolHelper.ThrowReadPastEof();
            }

            m_position = end;

            var bytes = new byte[count];
            Buffer.BlockCopy(m_data, (int)position, bytes, 0, count);
            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>
        /// A read-only stream returns a segment over m_data itself, since its bytes can no longer
        /// change through this stream. A writable one returns a fresh copy, so later writes or
        /// array growth cannot alter the result.
        /// </summary>
        internal ArraySegment<byte> ReadBytesDirect(int count)
        {
            var position = m_position;
            var end = position + count;

            if (end > m_length)
            {
                ProtocolHelper.ThrowReadPastEof();
            }

            ArraySegment<byte> result;

            if (m_readOnly)
            {
                result = new ArraySegment<byte>(m_data, (int)position, count);
            }
            else
            {
                var buffer = new byte[count];
                Buffer.BlockCopy(m_data, (int)position, buffer, 0, count);
                result = new ArraySegment<byte>(buffer, 0, count);
            }

            m_position = end;

            return result;
        }

        /// <summary>
        /// Reserves the worst-case encoded size first: 3 bytes for 16 bits at 7 bits per byte, as 5
        /// does for 32 and 10 for 64 below. IntegerHelper returns the index after the last byte
        /// written, which becomes the cursor.
        /// </summary>
        internal void WriteVarUInt16(UInt16 value)
        {
            var position = (int)m_position;
            var data = EnsureCapacity(position + 3);

            position = IntegerHelper.EncodeVarUInt16(data, value, position);
            m_position = position;

            if (position > m_length)
            {
                m_length = position;
            }
        }

        internal void WriteVarUInt32(UInt32 value)
        {
            var position = (int)m_position;
            var data = EnsureCapacity(position + 5);

            position = IntegerHelper.EncodeVarUInt32(data, value, position);
            m_position = position;

            if (position > m_length)
            {
                m_length = position;
            }
        }

        internal void WriteVarUInt64(UInt64 value)
        {
            var position = (int)m_position;
            var data = EnsureCapacity(position + 10);

            position = IntegerHelper.EncodeVarUInt64(data, value, position);
            m_position = position;

            if (position > m_length)
            {
                m_length = position;
            }
        }

        /// <summary>
        /// Writes eight bytes, least significant first. The arithmetic shift on a signed value does
        /// not matter because only the low byte is kept each time, so negatives come out as their
        /// two's-complement bytes.
        /// </summary>
        internal void WriteInt64(Int64 value)
        {
            var position = (int)m_position;
            var data = EnsureCapacity(position + 8);

            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value;

            m_position = position;

            if (position > m_length)
            {
                m_length = position;
            }
        }

        /// <summary>
        /// Little-endian: 0x01020304 is stored as 04 03 02 01.
        /// </summary>
        internal void WriteInt32(Int32 value)
        {
            var position = (int)m_position;
            var data = EnsureCapacity(position + 4);

            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value; value >>= 8;
            data[position++] = (byte)value;

            m_position = position;

            if (position > m_length)
            {
                m_length = position;
            }
        }

        /// <summary>
        /// Low byte first, then high byte.
        /// </summary>
        internal void WriteInt16(Int16 value)
        {
            var position = (int)m_position;
            var data = EnsureCapacity(position + 2);

            data[position++] = (byte)value;
            data[position++] = (byte)(value >> 8);

            m_position = position;

            if (position > m_length)
            {
                m_length = position;
            }
        }

        /// <summary>
        /// Returns the byte at the cursor and advances, or -1 without moving when at or past
        /// Length. It skips the open check that ReadByte adds.
        /// </summary>
        internal int ReadByteDirect()
        {
            var data = m_data;
            var position = m_position;
            var length = m_length;
            int value;

            if (position < length)
            {
                value = data[position++];
            }
            else
            {
                value = -1;
            }

            m_position = position;

            return value;
        }

        /// <summary>
        /// Throws before touching the array if fewer than two bytes remain. The cast keeps 16 bits,
        /// so bytes FF FF give -1.
        /// </summary>
        internal Int16 ReadInt16()
        {
            var value = 0;

            var data = m_data;
            var position = m_position;

            if (position + 2 > m_length)
            {
                ProtocolHelper.ThrowReadPastEof();
            }

            value  = data[position++];
            value |= data[position++] << 8;

            m_position = position;

            return (Int16)value;
        }

        /// <summary>
        /// The last byte shifted by 24 lands in the sign bit, so 04 03 02 01 gives 0x01020304 and
        /// FF FF FF FF gives -1.
        /// </summary>
        internal Int32 ReadInt32()
        {
            var value = 0;

            var data = m_data;
            var position = m_position;

            if (position + 4 > m_length)
            {
                ProtocolHelper.ThrowReadPastEof();
            }

            value  = data[position++];
            value |= data[position++] << 8;
            value |= data[position++] << 16;
            value |= data[position++] << 24;

            m_position = position;

            return value;
        }

        /// <summary>
        /// Each byte is widened to Int64 before shifting, because an int shift count is taken
        /// modulo 32 and shifts of 32 or more would wrap.
        /// </summary>
        internal Int64 ReadInt64()
        {
            Int64 value = 0;

            var data = m_data;
            var position = m_position;

            if (position + sizeof(Int64) > m_length)
            {
                ProtocolHelper.ThrowReadPastEof();
            }

            value  = data[position++];
            value |= (Int64)data[position++] << 8;
            value |= (Int64)data[position++] << 16;
            value |= (Int64)data[position++] << 24;
            value |= (Int64)data[position++] << 32;
            value |= (Int64)data[position++] << 40;
            value |= (Int64)data[position++] << 48;
            value |= (Int64)data[position++] << 56;

            m_position = position;

            return value;
        }

        /// <summary>
        /// The unrolled fast path runs only when at least 3 bytes remain, the most a 16-bit varint
        /// uses; nearer the end it defers to IntegerHelper.ReadVarInt16 on this stream. Each byte
        /// adds its low 7 bits, lowest group first, and a set top bit means another byte follows.
        /// Example: 0xAC 0x02 gives 0x2C | (0x02 &lt;&lt; 7) = 300.
        /// </summary>
        internal UInt16 ReadVarUInt16()
        {
            UInt32 value = 0;
            UInt32 byteValue = 0;

            var data = m_data;
            var position = m_position;

            if (position + 3 > m_length)
            {
                return IntegerHelper.ReadVarInt16(this);
            }

            byteValue = data[position++];
            value |= byteValue & 0x7f;

            if ((byteValue & 0x80) != 0)
            {
                var shift = 7;

                byteValue = data[position++];
                value |= (byteValue & 0x7fU) << shift;

                if ((byteValue & 0x80) != 0)
                {
                    shift += 7;
                    byteValue = data[position++];
                    value |= (byteValue & 0x7fU) << shift;
                }
            }

            m_position = position;

            // Three bytes can carry 21 bits; the cast keeps the low 16.
            return (UInt16)value;
        }

        /// <summary>
        /// Same scheme capped at five bytes; the continuation bit of the fifth byte is not
        /// examined.
        /// </summary>
        internal UInt32 ReadVarUInt32()
        {
            UInt32 value = 0;
            UInt32 byteValue = 0;

            var data = m_data;
            var position = m_position;

            if (position + 5 > m_length)
            {
                return IntegerHelper.ReadVarInt32(this);
            }

            byteValue = data[position++];
            value |= byteValue & 0x7f;

            if ((byteValue & 0x80) != 0)
            {
                var shift = 7;

                byteValue = data[position++];
                value |= (byteValue & 0x7fU) << shift;

                if ((byteValue & 0x80) != 0)
                {
                    shift += 7;
                    byteValue = data[position++];
                    value |= (byteValue & 0x7fU) << shift;

                    if ((byteValue & 0x80) != 0)
                    {
                        shift += 7;
                        byteValue = data[position++];
                        value |= (byteValue & 0x7fU) << shift;

                        if ((byteValue & 0x80) != 0)
                        {
                            shift += 7;
                            byteValue = data[position++];
                            value |= (byteValue & 0x7fU) << shift;
                        }
                    }
                }
            }

            m_position = position;

            return value;
        }

        /// <summary>
        /// Same scheme capped at ten bytes, with the fast path needing ten bytes in range.
        /// byteValue is a ulong, so shifts up to 63 stay within 64 bits.
        /// </summary>
        internal UInt64 ReadVarUInt64()
        {
            var data = m_data;
            var position = m_position;

            if (position + 10 > m_length)
            {
                return IntegerHelper.ReadVarInt64(this);
            }

            ulong value = 0;
            ulong byteValue = 0;

            byteValue = data[position++];
            value |= byteValue & 0x7f;

            if ((byteValue & 0x80) != 0)
            {
                var shift = 7;

                byteValue = data[position++];
                value |= (byteValue & 0x7fU) << shift;

                if ((byteValue & 0x80) != 0)
                {
                    shift += 7;
                    byteValue = data[position++];
                    value |= (byteValue & 0x7fU) << shift;

                    if ((byteValue & 0x80) != 0)
                    {
                        shift += 7;
                        byteValue = data[position++];
                        value |= (byteValue & 0x7fU) << shift;

                        if ((byteValue & 0x80) != 0)
                        {
                            shift += 7;
                            byteValue = data[position++];
                            value |= (byteValue & 0x7fU) << shift;

                            if ((byteValue & 0x80) != 0)
                            {
                                shift += 7;
                                byteValue = data[position++];
                                value |= (byteValue & 0x7fU) << shift;

                                if ((byteValue & 0x80) != 0)
                                {
                                    shift += 7;
                                    byteValue = data[position++];
                                    value |= (byteValue & 0x7fU) << shift;

                                    if ((byteValue & 0x80) != 0)
                                    {
                                        shift += 7;
                                        byteValue = data[position++];
                                        value |= (byteValue & 0x7fU) << shift;

                                        if ((byteValue & 0x80) != 0)
                                        {
                                            shift += 7;
                                            byteValue = data[position++];
                                            value |= (byteValue & 0x7fU) << shift;

                                            if ((byteValue & 0x80) != 0)
                                            {
                                                shift += 7;
                                                byteValue = data[position++];
                                                value |= (byteValue & 0x7fU) << shift;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            m_position = position;

            return value;
        }

        /// <summary>
        /// The closed check comes first, so a closed read-only stream reports
        /// ObjectDisposedException rather than NotSupportedException.
        /// </summary>
        internal void CheckWritable()
        {
            if (!m_isOpen) ThrowClosed();
            if (m_readOnly) ProtocolHelper.ThrowNonWritable();
        }

        internal void CheckReadable()
        {
            if (!m_isOpen) ThrowClosed();
        }

        static void ThrowClosed()
        {
            throw new ObjectDisposedException("Stream is closed.");
        }

        #endregion
    }

    #endregion

    #region ProtocolException

    /// <summary>
    /// Signals protocol-level failures; JsonUtils.RaiseError throws this type.
    /// </summary>
    [Serializable]
    public class ProtocolException : BondException
    {
        public ProtocolException()
        { }

        public ProtocolException(string message)
            : base(message)
        {
        }

        public ProtocolException(String message, Exception exception)
            : base(message, exception)
        {
        }
    }

    #endregion

    #region ProtocolHelper

    public static class ProtocolHelper
    {
        /// <summary>
        /// Means that no version was given: the factories then call the constructors without a
        /// version. Because it is ushort.MaxValue, that value cannot itself be requested as a
        /// version.
        /// </summary>
        public const UInt16 UseDefaultVersion = ushort.MaxValue;

        public static IProtocolReader CreateReader(ProtocolType protocol, System.IO.Stream stream)
        {
            return CreateReader(protocol, stream, UseDefaultVersion);
        }

        /// <summary>
        /// Compact and Simple pass any non-default version to their reader. Mafia accepts only the
        /// default or 1 and builds its reader without a version either way. Any other protocol
        /// throws BondException.
        /// </summary>
        [CLSCompliant(false)]
        public static IProtocolReader CreateReader(ProtocolType protocol, System.IO.Stream stream, ushort version)
        {
            IProtocolReader reader = null;

            if (protocol == ProtocolType.COMPACT_PROTOCOL)
            {
                if (version == UseDefaultVersion)
                {
                    reader = new CompactBinaryProtocolReader(stream);
                }
                else
                {
                    reader = new CompactBinaryProtocolReader(stream, version);
                }
            }
            else if (protocol == ProtocolType.MAFIA_PROTOCOL)
            {
                if (version != UseDefaultVersion && version != 1)
                {
                    throw new ArgumentException("A version number provided, but the specified protocol does not support versioning. Protocol: "
                        + protocol + ", version=" + version);
                }

                reader = new MafiaBinaryProtocolReader(stream);
            }
            else if (protocol == ProtocolType.SIMPLE_PROTOCOL)
            {
                if (version == UseDefaultVersion)
                {
                    reader = new SimpleProtocolReader(stream);
                }
                else
                {
                    reader = new SimpleProtocolReader(stream, version);
                }
            }
            else
            {
                throw new BondException("Unknown protocol type to create: " + protocol);
            }

            return reader;
        }

        /// <summary>
        /// Readers that report the TAGGED capability are returned unchanged. Others are wrapped in
        /// an UntaggedProtocolSchemaReader; a schema that is not a SchemaDef reaches it as null.
        /// </summary>
        public static IProtocolReader CreateReader(IProtocolReader reader, IBondSerializable schema)
        {
            if (reader.HasCapability(Protocol.TAGGED))
            {
                return reader;
            }

            return new UntaggedProtocolSchemaReader(reader, schema as SchemaDef);
        }

        public static IProtocolWriter CreateWriter(ProtocolType protocol, System.IO.Stream stream)
        {
            return CreateWriter(protocol, stream, UseDefaultVersion);
        }

        [CLSCompliant(false)]
        public static IProtocolWriter CreateWriter(ProtocolType protocol, System.IO.Stream stream, ushort version)
        {
            // The version check runs before the protocol switch. So Mafia with version 1 passes
            // and is built without a version, and an unknown protocol with a bad version gets
            // ArgumentException rather than BondException.
            if (version != UseDefaultVersion
                && version != 1
                && protocol != ProtocolType.SIMPLE_PROTOCOL
                && protocol != ProtocolType.COMPACT_PROTOCOL)
            {
                throw new ArgumentException("A version number provided, but the specified protocol does not support versioning. Protocol: "
                    + protocol + ", version=" + version);
            }

            IProtocolWriter writer = null;

            if (protocol == ProtocolType.COMPACT_PROTOCOL)
            {
                if (version == UseDefaultVersion)
                {
                    writer = new CompactBinaryProtocolWriter(stream);
                }
                else
                {
                    writer = new CompactBinaryProtocolWriter(stream, version);
                }
            }
            else if (protocol == ProtocolType.MAFIA_PROTOCOL)
            {
                writer = new MafiaBinaryProtocolWriter(stream);
            }
            else if (protocol == ProtocolType.SIMPLE_PROTOCOL)
            {
                if (version == UseDefaultVersion)
                {
                    writer = new SimpleProtocolWriter(stream);
                }
                else
                {
                    writer = new SimpleProtocolWriter(stream, version);
                }
            }
            else
            {
                throw new BondException("Unknown protocol type to create: " + protocol);
            }

            return writer;
        }

        /// <summary>
        /// Share modes tried in order by CloneFileStream; the second is tried only after the first
        /// fails with a sharing violation.
        /// </summary>
        private static readonly uint[] shareModes = { 3u, 7u };

        internal static bool IsCloneable(Stream stream)
        {
            // MemoryStream and MemStream are copied; FileStream is reopened.
            return stream is MemoryStream || stream is MemStream || stream is FileStream;
        }

        public static Stream CloneStream(Stream oldStream)
        {
            return CloneStream(oldStream, false);
        }

        /// <summary>
        /// A FileStream is reopened through its handle. Other cloneable streams are copied into a
        /// new MemStream, which shares the source array only when asReadOnly is set and the source
        /// is a read-only MemStream.
        /// </summary>
        internal static Stream CloneStream(Stream oldStream, bool asReadOnly)
        {
            if (!IsCloneable(oldStream))
            {
                throw new BondException("Cloning is not supported for this Stream type (" + oldStream.GetType() + ").");
            }

            if (oldStream is FileStream) // Duplicate the handle so files can be opened with the same limitations.
            {
                return CloneFileStream((FileStream)oldStream);
            }
            else // Copy the stream so that the underlying buffer doesn't rollover and it can't be altered poorly.
            {
                return new MemStream(oldStream, asReadOnly);
            }
        }

        /// <summary>
        /// Reopens the same file for generic read with each share mode in turn. Success gives a
        /// read-only FileStream at the old stream's position, whose cursor then moves
        /// independently. A sharing violation moves on to the next mode; any other error stops the
        /// loop. The last error is thrown as Win32Exception, which is a sharing violation when
        /// every mode failed that way.
        /// </summary>
        private static FileStream CloneFileStream(FileStream oldStream)
        {
            SafeFileHandle handle = null;
            int error = 0;

              foreach(var shareMode in shareModes)
              {
                handle = WinApi.ReOpenFile(
                    oldStream.SafeFileHandle,
                    WinApi.FILE_GENERIC_READ,
                    shareMode,
                    0);

                  // Read straight after the call; SetLastError = true on the import is what makes
                  // this value available.
                  error = Marshal.GetLastWin32Error();

                if(error == Microsoft.Bond.ProtocolHelper.WinApi.NO_ERROR)
                {
                    return new FileStream(handle, System.IO.FileAccess.Read) { Position = oldStream.Position };
                }
                else if(error == Microsoft.Bond.ProtocolHelper.WinApi.ERROR_SHARING_VIOLATION)
                {
                    continue;
                }
                else
                {
                    break;
                }
            }


            throw new Win32Exception(error);
        }

        /// <summary>
        /// P/Invoke binding to ReOpenFile in kernel32.dll, so CloneFileStream works only on
        /// Windows.
        /// </summary>
        internal static class WinApi
        {
            public const int NO_ERROR = 0;
            public const int ERROR_SHARING_VIOLATION = 32;
            public const uint FILE_GENERIC_READ = 0x00120089;

            [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            public static extern SafeFileHandle ReOpenFile(
                SafeFileHandle hFile,
                uint desiredAccess,
                uint shareMode,
                uint flags
                );
        }

        #region Exceptions

        /// <summary>
        /// Helpers shared with MemStream so that end-of-data and write-refusal failures use the
        /// same exception types everywhere.
        /// </summary>
        internal static void ThrowReadPastEof()
        {
            throw new System.IO.EndOfStreamException("Unexpected end of stream reached.");
        }

        internal static void ThrowNonWritable()
        {
            throw new NotSupportedException("Non-writable stream");
        }

        internal static void ThrowNonReadable()
        {
            throw new NotSupportedException("Non-readable stream");
        }

        #endregion
    }

    #endregion
}
