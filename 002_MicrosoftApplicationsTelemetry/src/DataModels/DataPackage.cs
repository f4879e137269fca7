namespace Microsoft.Applications.Telemetry.DataModels
{
    using Microsoft.Applications.Telemetry.External;
    using Microsoft.Bond;
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("bondc.exe", null)]
    public class DataPackage : IBondSerializable, IGenericSerializer
    {
        private static class __ordinals
        {
            public const int Type = 1;
            public const int Source = 2;
            public const int Version = 3;
            public const int Ids = 4;
            public const int DataPackageId = 5;
            public const int Timestamp = 6;
            public const int SchemaVersion = 7;
            public const int Records = 8;
            public const int Receipts = 9;
        }


        private static class Schema
        {
            public static readonly Metadata meta;
            public static readonly Metadata Type_meta;
            public static readonly Metadata Source_meta;
            public static readonly Metadata Version_meta;
            public static readonly Metadata Ids_meta;
            public static readonly Metadata DataPackageId_meta;
            public static readonly Metadata Timestamp_meta;
            public static readonly Metadata SchemaVersion_meta;
            public static readonly Metadata Records_meta;
            public static readonly Metadata Receipts_meta;

            static Schema()
            {
                meta = new Metadata();
                Type_meta = new Metadata();
                Source_meta = new Metadata();
                Version_meta = new Metadata();
                Ids_meta = new Metadata();
                DataPackageId_meta = new Metadata();
                Timestamp_meta = new Metadata();
                SchemaVersion_meta = new Metadata();
                Records_meta = new Metadata();
                Receipts_meta = new Metadata();
    
                string[] tagname_components = new string[] { "DataPackage" };

                var __typeNameBuilder = new System.Text.StringBuilder();
                __typeNameBuilder.Append(tagname_components[0]);
                meta.name = __typeNameBuilder.ToString();
                meta.qualified_name = "Microsoft.Applications.Telemetry.DataModels." + meta.name;
    
                Type_meta.name = "Type";
                Type_meta.modifier = Modifier.Optional;
                Source_meta.name = "Source";
                Source_meta.modifier = Modifier.Optional;
                Version_meta.name = "Version";
                Version_meta.modifier = Modifier.Optional;
                Ids_meta.name = "Ids";
                Ids_meta.modifier = Modifier.Optional;
                DataPackageId_meta.name = "DataPackageId";
                DataPackageId_meta.modifier = Modifier.Optional;
                Timestamp_meta.name = "Timestamp";
                Timestamp_meta.modifier = Modifier.Optional;
                Timestamp_meta.default_value.int_value = 0;
                SchemaVersion_meta.name = "SchemaVersion";
                SchemaVersion_meta.modifier = Modifier.Optional;
                SchemaVersion_meta.default_value.int_value = 0;
                Records_meta.name = "Records";
                Records_meta.modifier = Modifier.Optional;
                Receipts_meta.name = "Receipts";
                Receipts_meta.modifier = Modifier.Optional;
            }
        }

        private static class __internal
        {
            public const string s_Type = "Type";
            public const string s_Source = "Source";
            public const string s_Version = "Version";
            public const string s_Ids = "Ids";
            public const string s_DataPackageId = "DataPackageId";
            public const string s_Timestamp = "Timestamp";
            public const string s_SchemaVersion = "SchemaVersion";
            public const string s_Records = "Records";
            public const string s_Receipts = "Receipts";
            public static readonly string sc_structName = Schema.meta.name;
            public static readonly string sc_structQualifiedName = Schema.meta.qualified_name;
        }

        public string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public string Source
        {
            get { return m_Source; }
            set { m_Source = value; }
        }

        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        public Dictionary<string, string> Ids
        {
            get { return m_Ids; }
            set { m_Ids = value; }
        }

        public string DataPackageId
        {
            get { return m_DataPackageId; }
            set { m_DataPackageId = value; }
        }

        public long Timestamp
        {
            get { return m_Timestamp; }
            set { m_Timestamp = value; }
        }

        public int SchemaVersion
        {
            get { return m_SchemaVersion; }
            set { m_SchemaVersion = value; }
        }

        public List<Record> Records
        {
            get { return m_Records; }
            set { m_Records = value; }
        }

        public List<Record> Receipts
        {
            get { return m_Receipts; }
            set { m_Receipts = value; }
        }

        private string m_Type;
        private string m_Source;
        private string m_Version;
        private Dictionary<string, string> m_Ids;
        private string m_DataPackageId;
        private long m_Timestamp;
        private int m_SchemaVersion;
        private List<Record> m_Records;
        private List<Record> m_Receipts;

        private static volatile SchemaDef __schema;

        // For external consumers

        public static string GetFullyQualifiedName()
        {
            return __internal.sc_structQualifiedName;
        }

        public DataPackage(string source, IEnumerable<Record> records) : this()
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                throw new ArgumentException("String value cannot be null or whitespace", nameof(source));
            }

            Preconditions.IsNotNull<IEnumerable<Record>>(records, nameof(records));

            this.DataPackageId = Guid.NewGuid().ToString();
            this.Timestamp = DateTime.UtcNow.ToEpochMillis();
            this.Source = source;
            this.Records.AddRange(records);
            this.SchemaVersion = 1;
        }

        public DataPackage()
        {
            Reset();
        }

        public virtual void Reset()
        {
            Reset(__internal.sc_structName, __internal.sc_structQualifiedName);
        }

        protected void Reset(string name, string qualifiedName)
        {
            ResetImpl(name, qualifiedName);
        }

        private void ResetImpl(string name, string qualifiedName)
        {
            m_Type = null;
            m_Source = null;
            m_Version = null;
            if (m_Ids == null)
            {
                m_Ids = new Dictionary<string, string>();
            }
            else
            {
                m_Ids.Clear();
            }
            m_DataPackageId = null;
            m_Timestamp = 0;
            m_SchemaVersion = 0;
            if (m_Records == null)
            {
                m_Records = new List<Record>();
            }
            else
            {
                m_Records.Clear();
            }
            if (m_Receipts == null)
            {
                m_Receipts = new List<Record>();
            }
            else
            {
                m_Receipts.Clear();
            }
        }

        public virtual IBondSerializable Clone()
        {
            DataPackage clone = new DataPackage();
            CopyTo(clone);
            return clone;
        }

        public void CopyTo(DataPackage that)
        {
            if (that == null)
            {
                throw new ArgumentNullException("that");
            }

            that.Type = Type;
            that.Source = Source;
            that.Version = Version;
            if (Ids != null)
            {
                if (that.Ids == null)
                {
                    that.Ids = new Dictionary<string, string>();
                }
                else
                {
                    that.Ids.Clear();
                }
                foreach (KeyValuePair<string, string> pair in Ids)
                {
                    string key = pair.Key;
                    string value = pair.Value;
                    that.Ids[key] = value;
                }
            }
            else
            {
                that.Ids = null;
            }
            that.DataPackageId = DataPackageId;
            that.Timestamp = Timestamp;
            that.SchemaVersion = SchemaVersion;
            if (Records != null)
            {
                if (that.Records == null)
                {
                    that.Records = new List<Record>();
                }
                else
                {
                    that.Records.Clear();
                }
                foreach (Record record in Records)
                {
                    Record copy = record == null ? null : (Record)record.Clone();
                    that.Records.Add(copy);
                }
            }
            else
            {
                that.Records = null;
            }
            if (Receipts != null)
            {
                if (that.Receipts == null)
                {
                    that.Receipts = new List<Record>();
                }
                else
                {
                    that.Receipts.Clear();
                }
                foreach (Record receipt in Receipts)
                {
                    Record copy = receipt == null ? null : (Record)receipt.Clone();
                    that.Receipts.Add(copy);
                }
            }
            else
            {
                that.Receipts = null;
            }
        }

        public virtual void Unmarshal(Stream input)
        {
            Marshaler.Unmarshal(input, this);
        }

        public virtual void Unmarshal(Stream input, IBondSerializable schema)
        {
            Marshaler.Unmarshal(input, schema as SchemaDef, this);
        }

        public virtual void Read(IProtocolReader reader)
        {
            if (!reader.HasCapability(Protocol.TAGGED))
            {
                ReadUntagged(reader);
                return;
            }

            if (reader.HasCapability(Protocol.CLONEABLE))
            {
                reader = reader.Clone();
            }

            bool isPartialStruct;
            Read(reader, out isPartialStruct);
            if (isPartialStruct)
            {
                ReadHelper.SkipPartialStruct(reader);
            }
        }

        public virtual void Read(IProtocolReader reader, IBondSerializable schema)
        {
            Read(ProtocolHelper.CreateReader(reader, schema));
        }

        protected void ReadUntagged(IProtocolReader reader)
        {
            bool canOmitFields = reader.HasCapability(Protocol.CAN_OMIT_FIELDS);

            Reset();
            reader.ReadStructBegin();

            if (!canOmitFields || !reader.ReadFieldOmitted())
            {
                Type = reader.ReadString();
            }
            if (!canOmitFields || !reader.ReadFieldOmitted())
            {
                Source = reader.ReadString();
            }
            if (!canOmitFields || !reader.ReadFieldOmitted())
            {
                Version = reader.ReadString();
            }
            if (!canOmitFields || !reader.ReadFieldOmitted())
            {
                ReadField_impl_Ids(reader, BondDataType.BT_MAP);
            }
            if (!canOmitFields || !reader.ReadFieldOmitted())
            {
                DataPackageId = reader.ReadString();
            }
            if (!canOmitFields || !reader.ReadFieldOmitted())
            {
                Timestamp = reader.ReadInt64();
            }
            if (!canOmitFields || !reader.ReadFieldOmitted())
            {
                SchemaVersion = reader.ReadInt32();
            }
            if (!canOmitFields || !reader.ReadFieldOmitted())
            {
                ReadField_impl_Records(reader, BondDataType.BT_LIST);
            }
            if (!canOmitFields || !reader.ReadFieldOmitted())
            {
                ReadField_impl_Receipts(reader, BondDataType.BT_LIST);
            }

            reader.ReadStructEnd();
        }

        protected void Read(IProtocolReader reader, out bool isPartialStruct)
        {
            Reset();
            reader.ReadStructBegin(true);

            while (true)
            {
                BondDataType fieldType = BondDataType.BT_STOP;
                ushort fieldId = 65535;
                reader.ReadFieldBegin(out fieldType, out fieldId);

                if (fieldType == BondDataType.BT_STOP || fieldType == BondDataType.BT_STOP_BASE)
                {
                    isPartialStruct = fieldType == BondDataType.BT_STOP_BASE;
                    break;
                }

                switch (fieldId)
                {
                    case 1:
                        Type = ReadHelper.ReadString(reader, fieldType);
                        break;
                    case 2:
                        Source = ReadHelper.ReadString(reader, fieldType);
                        break;
                    case 3:
                        Version = ReadHelper.ReadString(reader, fieldType);
                        break;
                    case 4:
                        ReadField_impl_Ids(reader, fieldType);
                        break;
                    case 5:
                        DataPackageId = ReadHelper.ReadString(reader, fieldType);
                        break;
                    case 6:
                        Timestamp = ReadHelper.ReadInt64(reader, fieldType);
                        break;
                    case 7:
                        SchemaVersion = ReadHelper.ReadInt32(reader, fieldType);
                        break;
                    case 8:
                        ReadField_impl_Records(reader, fieldType);
                        break;
                    case 9:
                        ReadField_impl_Receipts(reader, fieldType);
                        break;
                    default:
                        reader.Skip(fieldType);
                        break;
                }

                reader.ReadFieldEnd();
            }

            reader.ReadStructEnd();
        }

        private void ReadField_impl_Ids(IProtocolReader reader, BondDataType typeInPayload)
        {
            ReadHelper.ValidateType(typeInPayload, BondDataType.BT_MAP);
            BondDataType keyType;
            BondDataType valueType;
            uint count;
            reader.ReadContainerBegin(out count, out keyType, out valueType);
            for (uint i = 0; i < count; i++)
            {
                string key = ReadHelper.ReadString(reader, keyType);
                string value = ReadHelper.ReadString(reader, valueType);
                m_Ids[key] = value;
            }
            reader.ReadContainerEnd();
        }

        private void ReadField_impl_Records(IProtocolReader reader, BondDataType typeInPayload)
        {
            ReadHelper.ValidateType(typeInPayload, BondDataType.BT_LIST);
            BondDataType elementType;
            uint count;
            reader.ReadContainerBegin(out count, out elementType);
            ReadHelper.ValidateType(elementType, BondDataType.BT_STRUCT);
            for (uint i = 0; i < count; i++)
            {
                Record record = new Record();
                ReadHelper.ReadStruct(reader, record, elementType);
                m_Records.Add(record);
            }
            reader.ReadContainerEnd();
        }

        private void ReadField_impl_Receipts(IProtocolReader reader, BondDataType typeInPayload)
        {
            ReadHelper.ValidateType(typeInPayload, BondDataType.BT_LIST);
            BondDataType elementType;
            uint count;
            reader.ReadContainerBegin(out count, out elementType);
            ReadHelper.ValidateType(elementType, BondDataType.BT_STRUCT);
            for (uint i = 0; i < count; i++)
            {
                Record receipt = new Record();
                ReadHelper.ReadStruct(reader, receipt, elementType);
                m_Receipts.Add(receipt);
            }
            reader.ReadContainerEnd();
        }

        public virtual void Marshal(IProtocolWriter writer)
        {
            Marshaler.Marshal(this, writer);
        }

        public virtual void Write(IProtocolWriter writer)
        {
            Write(writer, true);
        }

        public void Write(IProtocolWriter writer, bool isTopLevel)
        {
            if (isTopLevel)
            {
                IProtocolWriter firstPassWriter = writer.GetPass0Writer();
                if (firstPassWriter != null)
                {
                    WriteInternal(firstPassWriter, isTopLevel);
                    WriteInternal(writer, isTopLevel);
                    writer.EndDoublePass();
                    return;
                }
            }

            WriteInternal(writer, isTopLevel);
        }

        public virtual void Write(IProtocolWriter writer, System.Type type)
        {
            if (type == typeof(DataPackage))
            {
                Write(writer, true);
            }
        }

        protected void WriteInternal(IProtocolWriter writer, bool isTopLevel)
        {
            bool writeAllFields = !writer.MayOmitFields;

            writer.WriteStructBegin(Schema.meta, !isTopLevel, true);

            if (writeAllFields || m_Type != null)
            {
                writer.WriteFieldBegin(BondDataType.BT_STRING, 1, Schema.Type_meta);
                writer.WriteString(m_Type);
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(BondDataType.BT_STRING, 1, Schema.Type_meta);
            }

            if (writeAllFields || m_Source != null)
            {
                writer.WriteFieldBegin(BondDataType.BT_STRING, 2, Schema.Source_meta);
                writer.WriteString(m_Source);
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(BondDataType.BT_STRING, 2, Schema.Source_meta);
            }

            if (writeAllFields || m_Version != null)
            {
                writer.WriteFieldBegin(BondDataType.BT_STRING, 3, Schema.Version_meta);
                writer.WriteString(m_Version);
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(BondDataType.BT_STRING, 3, Schema.Version_meta);
            }

            uint idsCount = (uint)m_Ids.Count;
            if (writeAllFields || idsCount != 0)
            {
                writer.WriteFieldBegin(BondDataType.BT_MAP, 4, Schema.Ids_meta);
                writer.WriteContainerBegin(idsCount, BondDataType.BT_STRING, BondDataType.BT_STRING);
                foreach (KeyValuePair<string, string> pair in m_Ids)
                {
                    writer.WriteString(pair.Key);
                    writer.WriteString(pair.Value);
                }
                writer.WriteContainerEnd();
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(BondDataType.BT_MAP, 4, Schema.Ids_meta);
            }

            if (writeAllFields || m_DataPackageId != null)
            {
                writer.WriteFieldBegin(BondDataType.BT_STRING, 5, Schema.DataPackageId_meta);
                writer.WriteString(m_DataPackageId);
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(BondDataType.BT_STRING, 5, Schema.DataPackageId_meta);
            }

            if (writeAllFields || !Schema.Timestamp_meta.default_value.Equals(m_Timestamp))
            {
                writer.WriteFieldBegin(BondDataType.BT_INT64, 6, Schema.Timestamp_meta);
                writer.WriteInt64(m_Timestamp);
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(BondDataType.BT_INT64, 6, Schema.Timestamp_meta);
            }

            if (writeAllFields || !Schema.SchemaVersion_meta.default_value.Equals(m_SchemaVersion))
            {
                writer.WriteFieldBegin(BondDataType.BT_INT32, 7, Schema.SchemaVersion_meta);
                writer.WriteInt32(m_SchemaVersion);
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(BondDataType.BT_INT32, 7, Schema.SchemaVersion_meta);
            }

            uint recordsCount = (uint)m_Records.Count;
            if (writeAllFields || recordsCount != 0)
            {
                writer.WriteFieldBegin(BondDataType.BT_LIST, 8, Schema.Records_meta);
                writer.WriteContainerBegin(recordsCount, BondDataType.BT_STRUCT);
                for (int i = 0; i < recordsCount; i++)
                {
                    m_Records[i].Write(writer, true);
                }
                writer.WriteContainerEnd();
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(BondDataType.BT_LIST, 8, Schema.Records_meta);
            }

            uint receiptsCount = (uint)m_Receipts.Count;
            if (writeAllFields || receiptsCount != 0)
            {
                writer.WriteFieldBegin(BondDataType.BT_LIST, 9, Schema.Receipts_meta);
                writer.WriteContainerBegin(receiptsCount, BondDataType.BT_STRUCT);
                for (int i = 0; i < receiptsCount; i++)
                {
                    m_Receipts[i].Write(writer, true);
                }
                writer.WriteContainerEnd();
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(BondDataType.BT_LIST, 9, Schema.Receipts_meta);
            }

            writer.WriteStructEnd(!isTopLevel);
        }

        public virtual IBondSerializable GetSchema()
        {
            return GetRuntimeSchema();
        }

        public static SchemaDef GetRuntimeSchema()
        {
            if (__schema == null)
            {
                SchemaDef schema = new SchemaDef();
                schema.root = GetTypeDef(schema);
                __schema = schema;
            }
            return __schema;
        }

        public static TypeDef GetTypeDef(SchemaDef schema)
        {
            return new TypeDef
            {
                id = BondDataType.BT_STRUCT,
                struct_def = GetStructDef(schema)
            };
        }

        protected static ushort GetStructDef(SchemaDef schema)
        {
            ushort index = 0;
            for (; index < schema.structs.Count; index++)
            {
                if (schema.structs[index].metadata.qualified_name == __internal.sc_structQualifiedName)
                {
                    return index;
                }
            }

            StructDef structDef = new StructDef();
            structDef.metadata.name = __internal.sc_structName;
            structDef.metadata.qualified_name = __internal.sc_structQualifiedName;
            schema.structs.Add(structDef);

            FieldDef field = new FieldDef();
            field.id = 1;
            field.metadata.name = "Type";
            field.metadata.modifier = Modifier.Optional;
            field.metadata.default_value.nothing = true;
            field.type.id = BondDataType.BT_STRING;
            structDef.fields.Add(field);

            field = new FieldDef();
            field.id = 2;
            field.metadata.name = "Source";
            field.metadata.modifier = Modifier.Optional;
            field.metadata.default_value.nothing = true;
            field.type.id = BondDataType.BT_STRING;
            structDef.fields.Add(field);

            field = new FieldDef();
            field.id = 3;
            field.metadata.name = "Version";
            field.metadata.modifier = Modifier.Optional;
            field.metadata.default_value.nothing = true;
            field.type.id = BondDataType.BT_STRING;
            structDef.fields.Add(field);

            field = new FieldDef();
            field.id = 4;
            field.metadata.name = "Ids";
            field.metadata.modifier = Modifier.Optional;
            field.metadata.default_value.nothing = false;
            field.type.id = BondDataType.BT_MAP;
            field.type.key = new TypeDef();
            field.type.element = new TypeDef();
            field.type.key.id = BondDataType.BT_STRING;
            field.type.element.id = BondDataType.BT_STRING;
            structDef.fields.Add(field);

            field = new FieldDef();
            field.id = 5;
            field.metadata.name = "DataPackageId";
            field.metadata.modifier = Modifier.Optional;
            field.metadata.default_value.nothing = true;
            field.type.id = BondDataType.BT_STRING;
            structDef.fields.Add(field);

            field = new FieldDef();
            field.id = 6;
            field.metadata.name = "Timestamp";
            field.metadata.modifier = Modifier.Optional;
            field.metadata.default_value.nothing = false;
            field.metadata.default_value.int_value = 0;
            field.type.id = BondDataType.BT_INT64;
            structDef.fields.Add(field);

            field = new FieldDef();
            field.id = 7;
            field.metadata.name = "SchemaVersion";
            field.metadata.modifier = Modifier.Optional;
            field.metadata.default_value.nothing = false;
            field.metadata.default_value.int_value = 0;
            field.type.id = BondDataType.BT_INT32;
            structDef.fields.Add(field);

            field = new FieldDef();
            field.id = 8;
            field.metadata.name = "Records";
            field.metadata.modifier = Modifier.Optional;
            field.metadata.default_value.nothing = false;
            field.type.id = BondDataType.BT_LIST;
            field.type.element = new TypeDef();
            field.type.element = Record.GetTypeDef(schema);
            structDef.fields.Add(field);

            field = new FieldDef();
            field.id = 9;
            field.metadata.name = "Receipts";
            field.metadata.modifier = Modifier.Optional;
            field.metadata.default_value.nothing = false;
            field.type.id = BondDataType.BT_LIST;
            field.type.element = new TypeDef();
            field.type.element = Record.GetTypeDef(schema);
            structDef.fields.Add(field);

            return index;
        }

        public virtual bool MemberwiseCompare(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            DataPackage other = obj as DataPackage;
            if (other == null)
            {
                return false;
            }

            return MemberwiseCompare(other);
        }

        public bool MemberwiseCompare(DataPackage other)
        {
            if (!MemberwiseCompareQuick(other))
            {
                return false;
            }

            return MemberwiseCompareDeep(other);
        }

        protected bool MemberwiseCompareQuick(DataPackage that)
        {
            bool equal = true;
            equal = equal && (Type == null) == (that.Type == null);
            equal = equal && (Type == null || Type.Length == that.Type.Length);
            equal = equal && (Source == null) == (that.Source == null);
            equal = equal && (Source == null || Source.Length == that.Source.Length);
            equal = equal && (Version == null) == (that.Version == null);
            equal = equal && (Version == null || Version.Length == that.Version.Length);
            equal = equal && (Ids == null) == (that.Ids == null);
            equal = equal && (Ids == null || Ids.Count == that.Ids.Count);
            equal = equal && (DataPackageId == null) == (that.DataPackageId == null);
            equal = equal && (DataPackageId == null || DataPackageId.Length == that.DataPackageId.Length);
            equal = equal && Timestamp == that.Timestamp;
            equal = equal && SchemaVersion == that.SchemaVersion;
            equal = equal && (Records == null) == (that.Records == null);
            equal = equal && (Records == null || Records.Count == that.Records.Count);
            equal = equal && (Receipts == null) == (that.Receipts == null);
            equal = equal && (Receipts == null || Receipts.Count == that.Receipts.Count);
            return equal;
        }

        protected bool MemberwiseCompareDeep(DataPackage that)
        {
            bool equal = true;
            equal = equal && (Type == null || Type == that.Type);
            equal = equal && (Source == null || Source == that.Source);
            equal = equal && (Version == null || Version == that.Version);

            if (equal && Ids != null && Ids.Count != 0)
            {
                foreach (KeyValuePair<string, string> pair in Ids)
                {
                    string otherValue = null;
                    equal = equal && that.Ids.TryGetValue(pair.Key, out otherValue);
                    if (equal)
                    {
                        equal = equal && (otherValue == null) == (pair.Value == null);
                        equal = equal && (otherValue == null || otherValue.Length == pair.Value.Length);
                        equal = equal && (otherValue == null || otherValue == pair.Value);
                    }
                    if (!equal)
                    {
                        break;
                    }
                }
            }

            equal = equal && (DataPackageId == null || DataPackageId == that.DataPackageId);

            if (equal && Records != null && Records.Count != 0)
            {
                List<Record>.Enumerator mine = Records.GetEnumerator();
                List<Record>.Enumerator theirs = that.Records.GetEnumerator();
                while (mine.MoveNext() && theirs.MoveNext())
                {
                    equal = equal && (mine.Current == null) == (theirs.Current == null);
                    equal = equal && (mine.Current == null || mine.Current.MemberwiseCompare(theirs.Current));
                    if (!equal)
                    {
                        break;
                    }
                }
            }

            if (equal && Receipts != null && Receipts.Count != 0)
            {
                List<Record>.Enumerator mine = Receipts.GetEnumerator();
                List<Record>.Enumerator theirs = that.Receipts.GetEnumerator();
                while (mine.MoveNext() && theirs.MoveNext())
                {
                    equal = equal && (mine.Current == null) == (theirs.Current == null);
                    equal = equal && (mine.Current == null || mine.Current.MemberwiseCompare(theirs.Current));
                    if (!equal)
                    {
                        break;
                    }
                }
            }

            return equal;
        }

        public override string ToString()
        {
            return ToString(false, '\n');
        }

        public string ToString(bool valuesOnly, char separator)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            if (!valuesOnly)
            {
                builder.AppendFormat("{0}{1}{2}{1}", base.ToString(), separator, __internal.sc_structName);
            }

            string format = valuesOnly ? "{1}{2}" : "{0} = {1}{2}";
            builder.AppendFormat(format, "Type", Type, separator);
            builder.AppendFormat(format, "Source", Source, separator);
            builder.AppendFormat(format, "Version", Version, separator);
            builder.AppendFormat(format, "Ids", Ids, separator);
            builder.AppendFormat(format, "DataPackageId", DataPackageId, separator);
            builder.AppendFormat(format, "Timestamp", Timestamp, separator);
            builder.AppendFormat(format, "SchemaVersion", SchemaVersion, separator);
            builder.AppendFormat(format, "Records", DumpList<Record>(Records), separator);
            builder.AppendFormat(format, "Receipts", DumpList<Record>(Receipts), separator);
            return builder.ToString();
        }

        private string DumpList<T>(IEnumerable<T> list)
        {
            if (list == null)
            {
                return "-";
            }

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            bool first = true;
            foreach (T item in list)
            {
                if (!first)
                {
                    builder.Append(';');
                }
                builder.Append(item.ToString());
                first = false;
            }
            return builder.ToString();
        }
    }
}
