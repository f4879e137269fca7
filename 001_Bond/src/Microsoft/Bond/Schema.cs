namespace Microsoft.Bond
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    // The runtime schema. Each type writes its fields with ids 0, 1, ... in the order they are
    // declared here; a bool goes as an int32, an optional TypeDef as a list of 0 or 1.

    /// <summary>
    /// A field's default value.
    /// </summary>
    public class Variant : IBondSerializable
    {
        static readonly BondDataType[] s_types = { BondDataType.BT_INT32, BondDataType.BT_INT64 };

        public bool nothing;
        public long int_value;

        /// <summary>
        /// Compares numbers, so a field that holds its default can be omitted.
        /// </summary>
        public bool Equals(long value)
        {
            return int_value == value;
        }

        void IBondSerializable.Write(IProtocolWriter writer)
        {
            SchemaFields.Write(writer, s_types, (w, i) =>
            {
                if (i == 0) { w.WriteInt32(nothing ? 1 : 0); } else { w.WriteInt64(int_value); }
            });
        }

        void IBondSerializable.Read(IProtocolReader reader)
        {
            SchemaFields.Read(reader, s_types, (i, type) =>
            {
                if (i == 0) { nothing = ReadHelper.ReadInt32(reader, type) != 0; } else { int_value = ReadHelper.ReadInt64(reader, type); }
            });
        }
    }

    public class Metadata : IBondSerializable
    {
        static readonly BondDataType[] s_types = { BondDataType.BT_STRING, BondDataType.BT_STRING, BondDataType.BT_INT32, BondDataType.BT_STRUCT };

        public string name;
        public string qualified_name;
        public Modifier modifier;
        public Variant default_value;

        public Metadata()
        {
            default_value = new Variant();
        }

        void IBondSerializable.Write(IProtocolWriter writer)
        {
            SchemaFields.Write(writer, s_types, (w, i) =>
            {
                switch (i)
                {
                    case 0: w.WriteString(name); break;
                    case 1: w.WriteString(qualified_name); break;
                    case 2: w.WriteInt32((int)modifier); break;
                    default: SchemaFields.WriteStruct(w, default_value); break;
                }
            });
        }

        void IBondSerializable.Read(IProtocolReader reader)
        {
            SchemaFields.Read(reader, s_types, (i, type) =>
            {
                switch (i)
                {
                    case 0: name = ReadHelper.ReadString(reader, type); break;
                    case 1: qualified_name = ReadHelper.ReadString(reader, type); break;
                    case 2: modifier = (Modifier)ReadHelper.ReadInt32(reader, type); break;
                    default: ReadHelper.ReadStruct(reader, default_value, type); break;
                }
            });
        }
    }

    /// <summary>
    /// A type: struct_def indexes SchemaDef.structs for a struct, element is the type of a list's
    /// elements or a map's values, key the type of a map's keys.
    /// </summary>
    [CLSCompliant(false)]
    public class TypeDef : IBondSerializable
    {
        static readonly BondDataType[] s_types = { BondDataType.BT_INT32, BondDataType.BT_INT32, BondDataType.BT_LIST, BondDataType.BT_LIST };

        public BondDataType id;
        public ushort struct_def;
        public TypeDef element;
        public TypeDef key;

        void IBondSerializable.Write(IProtocolWriter writer)
        {
            SchemaFields.Write(writer, s_types, (w, i) =>
            {
                switch (i)
                {
                    case 0: w.WriteInt32((int)id); break;
                    case 1: w.WriteInt32(struct_def); break;
                    case 2: SchemaFields.WriteList(w, element == null ? new TypeDef[0] : new[] { element }); break;
                    default: SchemaFields.WriteList(w, key == null ? new TypeDef[0] : new[] { key }); break;
                }
            });
        }

        void IBondSerializable.Read(IProtocolReader reader)
        {
            SchemaFields.Read(reader, s_types, (i, type) =>
            {
                switch (i)
                {
                    case 0: id = (BondDataType)ReadHelper.ReadInt32(reader, type); break;
                    case 1: struct_def = (ushort)ReadHelper.ReadInt32(reader, type); break;
                    case 2: element = SchemaFields.ReadList<TypeDef>(reader, type).FirstOrDefault(); break;
                    default: key = SchemaFields.ReadList<TypeDef>(reader, type).FirstOrDefault(); break;
                }
            });
        }
    }

    [CLSCompliant(false)]
    public class FieldDef : IBondSerializable
    {
        static readonly BondDataType[] s_types = { BondDataType.BT_INT32, BondDataType.BT_STRUCT, BondDataType.BT_STRUCT };

        public ushort id;
        public Metadata metadata;
        public TypeDef type;

        public FieldDef()
        {
            metadata = new Metadata();
            type = new TypeDef();
        }

        void IBondSerializable.Write(IProtocolWriter writer)
        {
            SchemaFields.Write(writer, s_types, (w, i) =>
            {
                switch (i)
                {
                    case 0: w.WriteInt32(id); break;
                    case 1: SchemaFields.WriteStruct(w, metadata); break;
                    default: SchemaFields.WriteStruct(w, type); break;
                }
            });
        }

        void IBondSerializable.Read(IProtocolReader reader)
        {
            SchemaFields.Read(reader, s_types, (i, fieldType) =>
            {
                switch (i)
                {
                    case 0: id = (ushort)ReadHelper.ReadInt32(reader, fieldType); break;
                    case 1: ReadHelper.ReadStruct(reader, metadata, fieldType); break;
                    default: ReadHelper.ReadStruct(reader, type, fieldType); break;
                }
            });
        }
    }

    public class StructDef : IBondSerializable
    {
        static readonly BondDataType[] s_types = { BondDataType.BT_STRUCT, BondDataType.BT_LIST };

        public Metadata metadata;
        public List<FieldDef> fields;

        public StructDef()
        {
            metadata = new Metadata();
            fields = new List<FieldDef>();
        }

        void IBondSerializable.Write(IProtocolWriter writer)
        {
            SchemaFields.Write(writer, s_types, (w, i) =>
            {
                if (i == 0) { SchemaFields.WriteStruct(w, metadata); } else { SchemaFields.WriteList(w, fields); }
            });
        }

        void IBondSerializable.Read(IProtocolReader reader)
        {
            SchemaFields.Read(reader, s_types, (i, type) =>
            {
                if (i == 0) { ReadHelper.ReadStruct(reader, metadata, type); } else { fields = SchemaFields.ReadList<FieldDef>(reader, type); }
            });
        }
    }

    /// <summary>
    /// The structs of a schema, and the type of its root (a struct).
    /// </summary>
    [CLSCompliant(false)]
    public class SchemaDef : IBondSerializable
    {
        static readonly BondDataType[] s_types = { BondDataType.BT_LIST, BondDataType.BT_STRUCT };

        public List<StructDef> structs;
        public TypeDef root;

        public SchemaDef()
        {
            structs = new List<StructDef>();
            root = new TypeDef();
        }

        public void Write(IProtocolWriter writer)
        {
            SchemaFields.Write(writer, s_types, (w, i) =>
            {
                if (i == 0) { SchemaFields.WriteList(w, structs); } else { SchemaFields.WriteStruct(w, root); }
            });
        }

        public void Read(IProtocolReader reader)
        {
            SchemaFields.Read(reader, s_types, (i, type) =>
            {
                if (i == 0) { structs = SchemaFields.ReadList<StructDef>(reader, type); } else { ReadHelper.ReadStruct(reader, root, type); }
            });
        }
    }

    /// <summary>
    /// The serialization the schema types share, in the pattern of the generated code.
    /// </summary>
    internal static class SchemaFields
    {
        /// <summary>
        /// Writes a struct whose fields have the given types; writeField(writer, i) writes the
        /// value of field i. The outermost struct takes the double pass when the writer offers one.
        /// </summary>
        public static void Write(IProtocolWriter writer, BondDataType[] types, Action<IProtocolWriter, int> writeField)
        {
            var pass0 = writer.GetPass0Writer();
            if (pass0 != null)
            {
                WriteStruct(pass0, types, writeField);
                WriteStruct(writer, types, writeField);
                writer.EndDoublePass();
            }
            else
            {
                WriteStruct(writer, types, writeField);
            }
        }

        static void WriteStruct(IProtocolWriter writer, BondDataType[] types, Action<IProtocolWriter, int> writeField)
        {
            writer.WriteStructBegin(null, false, true);
            for (int i = 0; i < types.Length; ++i)
            {
                writer.WriteFieldBegin(types[i], (ushort)i, null);
                writeField(writer, i);
                writer.WriteFieldEnd();
            }
            writer.WriteStructEnd(false);
        }

        /// <summary>
        /// Reads a struct: an untagged reader gives the fields in order, a tagged one by id, and
        /// readField(i, type) reads field i; unknown ids are skipped.
        /// </summary>
        public static void Read(IProtocolReader reader, BondDataType[] types, Action<int, BondDataType> readField)
        {
            if (!reader.HasCapability(Protocol.TAGGED))
            {
                bool canOmit = reader.HasCapability(Protocol.CAN_OMIT_FIELDS);
                reader.ReadStructBegin();
                for (int i = 0; i < types.Length; ++i)
                {
                    if (!canOmit || !reader.ReadFieldOmitted())
                    {
                        readField(i, types[i]);
                    }
                }
                reader.ReadStructEnd();
                return;
            }

            reader.ReadStructBegin(true);
            for (;;)
            {
                BondDataType type;
                ushort id;
                reader.ReadFieldBegin(out type, out id);

                if (type == BondDataType.BT_STOP)
                {
                    break;
                }

                if (type == BondDataType.BT_STOP_BASE)
                {
                    continue;
                }

                if (id < types.Length)
                {
                    readField(id, type);
                }
                else
                {
                    reader.Skip(type);
                }
                reader.ReadFieldEnd();
            }
            reader.ReadStructEnd();
        }

        public static void WriteStruct(IProtocolWriter writer, IBondSerializable value)
        {
            value.Write(writer);
        }

        public static void WriteList<T>(IProtocolWriter writer, IList<T> list)
            where T : IBondSerializable
        {
            writer.WriteContainerBegin((uint)list.Count, BondDataType.BT_STRUCT);
            foreach (var item in list)
            {
                item.Write(writer);
            }
            writer.WriteContainerEnd();
        }

        public static List<T> ReadList<T>(IProtocolReader reader, BondDataType type)
            where T : IBondSerializable, new()
        {
            ReadHelper.ValidateType(type, BondDataType.BT_LIST);

            uint count;
            BondDataType elementType;
            reader.ReadContainerBegin(out count, out elementType);

            var list = new List<T>();
            while (count-- > 0)
            {
                var item = new T();
                ReadHelper.ReadStruct(reader, item, elementType);
                list.Add(item);
            }
            reader.ReadContainerEnd();
            return list;
        }
    }
}
