namespace Microsoft.Bond
{
    /// <summary>
    /// What generated Read code calls to check and read each field value.
    /// </summary>
    public static class ReadHelper
    {
        /// <summary>
        /// Reads past the rest of a struct whose base part was read, through its final BT_STOP.
        /// </summary>
        public static void SkipPartialStruct(IProtocolReader reader)
        {
            for (;;)
            {
                BondDataType type;
                ushort id;
                reader.ReadFieldBegin(out type, out id);

                if (type == BondDataType.BT_STOP)
                {
                    break;
                }

                if (type != BondDataType.BT_STOP_BASE)
                {
                    reader.Skip(type);
                    reader.ReadFieldEnd();
                }
            }
        }

        /// <summary>
        /// BT_UNAVAILABLE, which untagged readers give for element types, matches every type.
        /// </summary>
        public static void ValidateType(BondDataType actual, BondDataType expected)
        {
            if (actual != expected && actual != BondDataType.BT_UNAVAILABLE)
            {
                throw new ProtocolException("Type mismatch: expected " + expected + ", found " + actual + ".");
            }
        }

        public static string ReadString(IProtocolReader reader, BondDataType type)
        {
            ValidateType(type, BondDataType.BT_STRING);
            return reader.ReadString();
        }

        public static int ReadInt32(IProtocolReader reader, BondDataType type)
        {
            ValidateType(type, BondDataType.BT_INT32);
            return reader.ReadInt32();
        }

        public static long ReadInt64(IProtocolReader reader, BondDataType type)
        {
            ValidateType(type, BondDataType.BT_INT64);
            return reader.ReadInt64();
        }

        public static double ReadDouble(IProtocolReader reader, BondDataType type)
        {
            ValidateType(type, BondDataType.BT_DOUBLE);
            return reader.ReadDouble();
        }

        public static void ReadStruct<T>(IProtocolReader reader, T value, BondDataType type)
            where T : IBondSerializable
        {
            ValidateType(type, BondDataType.BT_STRUCT);
            value.Read(reader);
        }

        /// <summary>
        /// Skips one value through the reader's own methods, for readers that give the types of
        /// what they read (the tagged ones).
        /// </summary>
        internal static void Skip(IProtocolReader reader, BondDataType type)
        {
            uint count;
            BondDataType keyType, valueType;

            switch (type)
            {
                case BondDataType.BT_STRING: reader.ReadString(); break;
                case BondDataType.BT_INT32: reader.ReadInt32(); break;
                case BondDataType.BT_INT64: reader.ReadInt64(); break;
                case BondDataType.BT_DOUBLE: reader.ReadDouble(); break;
                case BondDataType.BT_STRUCT:
                    reader.ReadStructBegin(true);
                    SkipPartialStruct(reader);
                    reader.ReadStructEnd();
                    break;
                case BondDataType.BT_LIST:
                    reader.ReadContainerBegin(out count, out valueType);
                    while (count-- > 0)
                    {
                        Skip(reader, valueType);
                    }
                    reader.ReadContainerEnd();
                    break;
                case BondDataType.BT_MAP:
                    reader.ReadContainerBegin(out count, out keyType, out valueType);
                    while (count-- > 0)
                    {
                        Skip(reader, keyType);
                        Skip(reader, valueType);
                    }
                    reader.ReadContainerEnd();
                    break;
                default:
                    throw new ProtocolException("Cannot skip a value of type " + type + ".");
            }
        }
    }
}
