namespace Microsoft.Bond
{
    using System;
    using System.IO;

    /// <summary>
    /// Varint coding: 7 bits per byte, low group first, the high bit set on every byte but the last.
    /// </summary>
    internal static class IntegerHelper
    {
        /// <summary>
        /// Writes value at position, which needs room for 3 bytes, and returns the position after it.
        /// </summary>
        public static int EncodeVarUInt16(byte[] data, UInt16 value, int position)
        {
            return EncodeVarUInt64(data, value, position);
        }

        public static int EncodeVarUInt32(byte[] data, UInt32 value, int position)
        {
            return EncodeVarUInt64(data, value, position);
        }

        public static int EncodeVarUInt64(byte[] data, UInt64 value, int position)
        {
            while (value >= 0x80)
            {
                data[position++] = (byte)(value | 0x80);
                value >>= 7;
            }

            data[position++] = (byte)value;
            return position;
        }

        /// <summary>
        /// Reads byte by byte from the stream; EndOfStreamException if it ends inside the value.
        /// Like MemStream, it stops after 3 bytes, and after 5 and 10 for the wider forms.
        /// </summary>
        public static UInt16 ReadVarInt16(Stream stream)
        {
            return (UInt16)ReadVarInt(stream, 3);
        }

        public static UInt32 ReadVarInt32(Stream stream)
        {
            return (UInt32)ReadVarInt(stream, 5);
        }

        public static UInt64 ReadVarInt64(Stream stream)
        {
            return ReadVarInt(stream, 10);
        }

        static UInt64 ReadVarInt(Stream stream, int maxBytes)
        {
            UInt64 value = 0;

            for (int shift = 0; maxBytes-- > 0; shift += 7)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    ProtocolHelper.ThrowReadPastEof();
                }

                value |= (UInt64)(b & 0x7f) << shift;
                if (b < 0x80)
                {
                    break;
                }
            }

            return value;
        }
    }
}
