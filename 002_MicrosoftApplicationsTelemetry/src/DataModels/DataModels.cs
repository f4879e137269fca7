namespace Microsoft.Applications.Telemetry.DataModels
{

    [System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
    public class ExceptionInfo : Microsoft.Bond.IBondSerializable, Microsoft.Bond.IGenericSerializer
    {
        private string m_Type;
        private string m_Message;
        private string m_FullInfo;
        private static volatile Microsoft.Bond.SchemaDef __schema;

        public string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }

        public string FullInfo
        {
            get { return m_FullInfo; }
            set { m_FullInfo = value; }
        }

        public static string GetFullyQualifiedName()
        {
            return __internal.sc_structQualifiedName;
        }

        public
        ExceptionInfo()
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
            m_Message = null;
            m_FullInfo = null;
        }

        public virtual Microsoft.Bond.IBondSerializable Clone()
        {
            ExceptionInfo that = new ExceptionInfo();
            CopyTo(that);
            return that;
        }

        public void CopyTo(ExceptionInfo that)
        {
            if (that == null)
            {
                throw new System.ArgumentNullException("that");
            }

            that.Type = Type;
            that.Message = Message;
            that.FullInfo = FullInfo;
        }

        public virtual void Unmarshal(System.IO.Stream input)
        {
            Microsoft.Bond.Marshaler.Unmarshal(input, this);
        }

        public virtual void Unmarshal(System.IO.Stream input, Microsoft.Bond.IBondSerializable schema)
        {
            Microsoft.Bond.Marshaler.Unmarshal(input, schema as Microsoft.Bond.SchemaDef, this);
        }



        public virtual void Read(Microsoft.Bond.IProtocolReader reader)
        {
            // If the serialied payload doesn't have language specific field IDs, then don't use them
            // for reading this struct.

            if (!reader.HasCapability(Microsoft.Bond.Protocol.TAGGED))
            {
                ReadUntagged(reader);
                return;
            }

            // If the reader can reread data (backtrack), then we enable two phase deserialization logic, which
            // would reorder the deserialization so that the base class is deserialized first, then the derived
            // class. While we need to deserialize members of the base class before we deserialize remaining
            // members of the declared type, we want to reserve this space in the intermediate, so that all
            // the members from the base type always come before the members from the declared type of this
            // instance.

            if (reader.HasCapability(Microsoft.Bond.Protocol.CLONEABLE))
            {
                reader = reader.Clone();
            }

            bool isPartialStruct;

            Read(reader, out isPartialStruct);
            if (isPartialStruct)
            {
                Microsoft.Bond.ReadHelper.SkipPartialStruct(reader);
            }
        }

        public virtual void Read(Microsoft.Bond.IProtocolReader reader, Microsoft.Bond.IBondSerializable schema)
        {
            Read(Microsoft.Bond.ProtocolHelper.CreateReader(reader, schema));
        }

        protected void ReadUntagged(Microsoft.Bond.IProtocolReader reader)
        {
            bool fieldOmissionEnabled = reader.HasCapability(Microsoft.Bond.Protocol.CAN_OMIT_FIELDS);

            Reset();

            reader.ReadStructBegin();

            if (!fieldOmissionEnabled || !reader.ReadFieldOmitted())
            {
                Type = reader.ReadString();
            }

            if (!fieldOmissionEnabled || !reader.ReadFieldOmitted())
            {
                Message = reader.ReadString();
            }

            if (!fieldOmissionEnabled || !reader.ReadFieldOmitted())
            {
                FullInfo = reader.ReadString();
            }

            reader.ReadStructEnd();
        }

        protected void Read(Microsoft.Bond.IProtocolReader reader, out bool isPartialStruct)
        {
            Reset();

            reader.ReadStructBegin(true);
            for(;;)
            {
                Microsoft.Bond.BondDataType type = Microsoft.Bond.BondDataType.BT_STOP;
                ushort id = 0xffff;
                reader.ReadFieldBegin(out type, out id);
                if (type == Microsoft.Bond.BondDataType.BT_STOP || type == Microsoft.Bond.BondDataType.BT_STOP_BASE)
                {
                    isPartialStruct = type == Microsoft.Bond.BondDataType.BT_STOP_BASE;
                    break;
                }

                switch (id)
                {
                    case __ordinals.Type:
                        Type = Microsoft.Bond.ReadHelper.ReadString(reader, type);
                        break;
                    case __ordinals.Message:
                        Message = Microsoft.Bond.ReadHelper.ReadString(reader, type);
                        break;
                    case __ordinals.FullInfo:
                        FullInfo = Microsoft.Bond.ReadHelper.ReadString(reader, type);
                        break;

                    default:
                        reader.Skip(type);
                        break;
                }
                reader.ReadFieldEnd();
            }
            reader.ReadStructEnd();
        }

        public virtual void Marshal(Microsoft.Bond.IProtocolWriter writer)
        {
            Microsoft.Bond.Marshaler.Marshal(this, writer);
        }

        public virtual void Write(Microsoft.Bond.IProtocolWriter writer)
        {
            Write(writer, true);
        }

        public void Write(Microsoft.Bond.IProtocolWriter writer, bool isTopLevel)
        {
            if (isTopLevel)
            {
                Microsoft.Bond.IProtocolWriter writer2;
                if ((writer2 = writer.GetPass0Writer()) != null)
                {
                    WriteInternal(writer2, isTopLevel);
                    WriteInternal(writer, isTopLevel);
                    writer.EndDoublePass();
                    return;
                }
            }
            WriteInternal(writer, isTopLevel);
        }

        public virtual void Write(Microsoft.Bond.IProtocolWriter writer, System.Type type)
        {
            if (type == typeof(ExceptionInfo))
            {
                Write(writer, true);
            }
        }

        protected void WriteInternal(Microsoft.Bond.IProtocolWriter writer, bool isTopLevel)
        {
            // If the protocol doesn't support field omission, don't omit any fields.
            bool omitNothing = !writer.MayOmitFields;

            writer.WriteStructBegin(Schema.meta, !isTopLevel, true);

                if (omitNothing || m_Type != null)
                {
                    writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.Type, Schema.Type_meta);
                    writer.WriteString(m_Type);
                    writer.WriteFieldEnd();
                }
                else
                {
                    writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.Type, Schema.Type_meta);
                }

                if (omitNothing || m_Message != null)
                {
                    writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.Message, Schema.Message_meta);
                    writer.WriteString(m_Message);
                    writer.WriteFieldEnd();
                }
                else
                {
                    writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.Message, Schema.Message_meta);
                }

                if (omitNothing || m_FullInfo != null)
                {
                    writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.FullInfo, Schema.FullInfo_meta);
                    writer.WriteString(m_FullInfo);
                    writer.WriteFieldEnd();
                }
                else
                {
                    writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.FullInfo, Schema.FullInfo_meta);
                }
            writer.WriteStructEnd(!isTopLevel);
        }

        public virtual Microsoft.Bond.IBondSerializable GetSchema()
        {
            return GetRuntimeSchema();
        }

        public static Microsoft.Bond.SchemaDef GetRuntimeSchema()
        {
            if (__schema == null)
            {
                Microsoft.Bond.SchemaDef schema = new Microsoft.Bond.SchemaDef();
                schema.root = GetTypeDef(schema);
                __schema = schema;
            }
            return __schema;
        }

        public static Microsoft.Bond.TypeDef GetTypeDef(Microsoft.Bond.SchemaDef schema)
        {
            return new Microsoft.Bond.TypeDef()
            {
                id = Microsoft.Bond.BondDataType.BT_STRUCT,
                struct_def = GetStructDef(schema)
            };
        }

        protected static ushort GetStructDef(Microsoft.Bond.SchemaDef schema)
        {
            ushort index = 0;
            for(; index < schema.structs.Count; ++index)
            {
                if (schema.structs[index].metadata.qualified_name == __internal.sc_structQualifiedName)
                {
                    return index;
                }
            }

            Microsoft.Bond.StructDef structDef = new Microsoft.Bond.StructDef();
            structDef.metadata.name = __internal.sc_structName;
            structDef.metadata.qualified_name = __internal.sc_structQualifiedName;

            schema.structs.Add(structDef);

            Microsoft.Bond.FieldDef fieldDef = new Microsoft.Bond.FieldDef();
            fieldDef.id = __ordinals.Type;
            fieldDef.metadata.name = Schema.Type_meta.name;
            fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            fieldDef.metadata.default_value.nothing = true;
            fieldDef.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            structDef.fields.Add(fieldDef);


            fieldDef = new Microsoft.Bond.FieldDef();
            fieldDef.id = __ordinals.Message;
            fieldDef.metadata.name = Schema.Message_meta.name;
            fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            fieldDef.metadata.default_value.nothing = true;
            fieldDef.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            structDef.fields.Add(fieldDef);


            fieldDef = new Microsoft.Bond.FieldDef();
            fieldDef.id = __ordinals.FullInfo;
            fieldDef.metadata.name = Schema.FullInfo_meta.name;
            fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            fieldDef.metadata.default_value.nothing = true;
            fieldDef.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            structDef.fields.Add(fieldDef);

            return index;
        }



        public virtual bool MemberwiseCompare(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            ExceptionInfo that = obj as ExceptionInfo;
            if (that == null)
            {
                return false;
            }

            return MemberwiseCompare(that);
        }

        public bool MemberwiseCompare(ExceptionInfo other)
        {
            // Member-wise compare is performed in two phases: quick followed by deep.
            // This is to quickly handle common cases which can be evaluated quickly.
            // We put this requirement on all generated code.
            if (!MemberwiseCompareQuick(other))
            {
                return false;
            }
            return MemberwiseCompareDeep(other);
        }

        protected bool MemberwiseCompareQuick(ExceptionInfo that)
        {
            bool result = true;
            result = result && (this.Type == null) == (that.Type == null);
            result = result && (this.Type == null || this.Type.Length == that.Type.Length);
            result = result && (this.Message == null) == (that.Message == null);
            result = result && (this.Message == null || this.Message.Length == that.Message.Length);
            result = result && (this.FullInfo == null) == (that.FullInfo == null);
            result = result && (this.FullInfo == null || this.FullInfo.Length == that.FullInfo.Length);
            return result;
        }
        protected bool MemberwiseCompareDeep(ExceptionInfo that)
        {
            bool result = true;
            result = result && (this.Type == null || this.Type == that.Type);
            result = result && (this.Message == null || this.Message == that.Message);
            result = result && (this.FullInfo == null || this.FullInfo == that.FullInfo);
            return result;
        }

        override public string ToString() {
            return ToString(false, '\n');
        }

        public string ToString(bool valuesOnly, char separator) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            if (!valuesOnly)
            {
                builder.AppendFormat("{0}{1}{2}{1}", base.ToString(), separator, __internal.sc_structName);
            }

            string format = valuesOnly ? "{1}{2}" : "{0} = {1}{2}";

            builder.AppendFormat(format, "Type", Type, separator);
            builder.AppendFormat(format, "Message", Message, separator);
            builder.AppendFormat(format, "FullInfo", FullInfo, separator);

            return builder.ToString();
        }

        private static class Schema
        {
            public static readonly Microsoft.Bond.Metadata meta;
            public static readonly Microsoft.Bond.Metadata Type_meta;
            public static readonly Microsoft.Bond.Metadata Message_meta;
            public static readonly Microsoft.Bond.Metadata FullInfo_meta;
            static Schema()
            {
                meta = new Microsoft.Bond.Metadata();
                Type_meta = new Microsoft.Bond.Metadata();
                Message_meta = new Microsoft.Bond.Metadata();
                FullInfo_meta = new Microsoft.Bond.Metadata();



                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append("ExceptionInfo");
                meta.name = builder.ToString();
                meta.qualified_name = "Microsoft.Applications.Telemetry.DataModels." + meta.name;
                Type_meta.name = "Type";
                Type_meta.modifier = Microsoft.Bond.Modifier.Optional;
                Message_meta.name = "Message";
                Message_meta.modifier = Microsoft.Bond.Modifier.Optional;
                FullInfo_meta.name = "FullInfo";
                FullInfo_meta.modifier = Microsoft.Bond.Modifier.Optional;

            }
        }
        private static class __internal
        {
            public const string s_Type = "Type";
            public const string s_Message = "Message";
            public const string s_FullInfo = "FullInfo";

            public static readonly string sc_structName = Schema.meta.name;
            public static readonly string sc_structQualifiedName = Schema.meta.qualified_name;
        }
        private static class __ordinals
        {
            public const int Type = 1;
            public const int Message = 2;
            public const int FullInfo = 3;
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
    public class Conference : Microsoft.Bond.IBondSerializable, Microsoft.Bond.IGenericSerializer
    {
        private string m_ConferenceUri;
        private string m_DomainName;
        private string m_UriScheme;
        private static volatile Microsoft.Bond.SchemaDef __schema;

        public string ConferenceUri
        {
            get { return m_ConferenceUri; }
            set { m_ConferenceUri = value; }
        }

        public string DomainName
        {
            get { return m_DomainName; }
            set { m_DomainName = value; }
        }

        public string UriScheme
        {
            get { return m_UriScheme; }
            set { m_UriScheme = value; }
        }

        public static string GetFullyQualifiedName()
        {
            return __internal.sc_structQualifiedName;
        }

        public
        Conference()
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
            m_ConferenceUri = null;
            m_DomainName = null;
            m_UriScheme = null;
        }

        public virtual Microsoft.Bond.IBondSerializable Clone()
        {
            Conference that = new Conference();
            CopyTo(that);
            return that;
        }

        public void CopyTo(Conference that)
        {
            if (that == null)
            {
                throw new System.ArgumentNullException("that");
            }

            that.ConferenceUri = ConferenceUri;
            that.DomainName = DomainName;
            that.UriScheme = UriScheme;
        }

        public virtual void Unmarshal(System.IO.Stream input)
        {
            Microsoft.Bond.Marshaler.Unmarshal(input, this);
        }

        public virtual void Unmarshal(System.IO.Stream input, Microsoft.Bond.IBondSerializable schema)
        {
            Microsoft.Bond.Marshaler.Unmarshal(input, schema as Microsoft.Bond.SchemaDef, this);
        }



        public virtual void Read(Microsoft.Bond.IProtocolReader reader)
        {
            // If the serialied payload doesn't have language specific field IDs, then don't use them
            // for reading this struct.

            if (!reader.HasCapability(Microsoft.Bond.Protocol.TAGGED))
            {
                ReadUntagged(reader);
                return;
            }

            // If the reader can reread data (backtrack), then we enable two phase deserialization logic, which
            // would reorder the deserialization so that the base class is deserialized first, then the derived
            // class. While we need to deserialize members of the base class before we deserialize remaining
            // members of the declared type, we want to reserve this space in the intermediate, so that all
            // the members from the base type always come before the members from the declared type of this
            // instance.

            if (reader.HasCapability(Microsoft.Bond.Protocol.CLONEABLE))
            {
                reader = reader.Clone();
            }

            bool isPartialStruct;

            Read(reader, out isPartialStruct);
            if (isPartialStruct)
            {
                Microsoft.Bond.ReadHelper.SkipPartialStruct(reader);
            }
        }

        public virtual void Read(Microsoft.Bond.IProtocolReader reader, Microsoft.Bond.IBondSerializable schema)
        {
            Read(Microsoft.Bond.ProtocolHelper.CreateReader(reader, schema));
        }

        protected void ReadUntagged(Microsoft.Bond.IProtocolReader reader)
        {
            bool fieldOmissionEnabled = reader.HasCapability(Microsoft.Bond.Protocol.CAN_OMIT_FIELDS);

            Reset();

            reader.ReadStructBegin();

            if (!fieldOmissionEnabled || !reader.ReadFieldOmitted())
            {
                ConferenceUri = reader.ReadString();
            }

            if (!fieldOmissionEnabled || !reader.ReadFieldOmitted())
            {
                DomainName = reader.ReadString();
            }

            if (!fieldOmissionEnabled || !reader.ReadFieldOmitted())
            {
                UriScheme = reader.ReadString();
            }

            reader.ReadStructEnd();
        }

        protected void Read(Microsoft.Bond.IProtocolReader reader, out bool isPartialStruct)
        {
            Reset();

            reader.ReadStructBegin(true);
            for(;;)
            {
                Microsoft.Bond.BondDataType type = Microsoft.Bond.BondDataType.BT_STOP;
                ushort id = 0xffff;
                reader.ReadFieldBegin(out type, out id);
                if (type == Microsoft.Bond.BondDataType.BT_STOP || type == Microsoft.Bond.BondDataType.BT_STOP_BASE)
                {
                    isPartialStruct = type == Microsoft.Bond.BondDataType.BT_STOP_BASE;
                    break;
                }

                switch (id)
                {
                    case __ordinals.ConferenceUri:
                        ConferenceUri = Microsoft.Bond.ReadHelper.ReadString(reader, type);
                        break;
                    case __ordinals.DomainName:
                        DomainName = Microsoft.Bond.ReadHelper.ReadString(reader, type);
                        break;
                    case __ordinals.UriScheme:
                        UriScheme = Microsoft.Bond.ReadHelper.ReadString(reader, type);
                        break;

                    default:
                        reader.Skip(type);
                        break;
                }
                reader.ReadFieldEnd();
            }
            reader.ReadStructEnd();
        }

        public virtual void Marshal(Microsoft.Bond.IProtocolWriter writer)
        {
            Microsoft.Bond.Marshaler.Marshal(this, writer);
        }

        public virtual void Write(Microsoft.Bond.IProtocolWriter writer)
        {
            Write(writer, true);
        }

        public void Write(Microsoft.Bond.IProtocolWriter writer, bool isTopLevel)
        {
            if (isTopLevel)
            {
                Microsoft.Bond.IProtocolWriter writer2;
                if ((writer2 = writer.GetPass0Writer()) != null)
                {
                    WriteInternal(writer2, isTopLevel);
                    WriteInternal(writer, isTopLevel);
                    writer.EndDoublePass();
                    return;
                }
            }
            WriteInternal(writer, isTopLevel);
        }

        public virtual void Write(Microsoft.Bond.IProtocolWriter writer, System.Type type)
        {
            if (type == typeof(Conference))
            {
                Write(writer, true);
            }
        }

        protected void WriteInternal(Microsoft.Bond.IProtocolWriter writer, bool isTopLevel)
        {
            // If the protocol doesn't support field omission, don't omit any fields.
            bool omitNothing = !writer.MayOmitFields;

            writer.WriteStructBegin(Schema.meta, !isTopLevel, true);

                if (omitNothing || m_ConferenceUri != null)
                {
                    writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.ConferenceUri, Schema.ConferenceUri_meta);
                    writer.WriteString(m_ConferenceUri);
                    writer.WriteFieldEnd();
                }
                else
                {
                    writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.ConferenceUri, Schema.ConferenceUri_meta);
                }

                if (omitNothing || m_DomainName != null)
                {
                    writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.DomainName, Schema.DomainName_meta);
                    writer.WriteString(m_DomainName);
                    writer.WriteFieldEnd();
                }
                else
                {
                    writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.DomainName, Schema.DomainName_meta);
                }

                if (omitNothing || m_UriScheme != null)
                {
                    writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.UriScheme, Schema.UriScheme_meta);
                    writer.WriteString(m_UriScheme);
                    writer.WriteFieldEnd();
                }
                else
                {
                    writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, __ordinals.UriScheme, Schema.UriScheme_meta);
                }
            writer.WriteStructEnd(!isTopLevel);
        }

        public virtual Microsoft.Bond.IBondSerializable GetSchema()
        {
            return GetRuntimeSchema();
        }

        public static Microsoft.Bond.SchemaDef GetRuntimeSchema()
        {
            if (__schema == null)
            {
                Microsoft.Bond.SchemaDef schema = new Microsoft.Bond.SchemaDef();
                schema.root = GetTypeDef(schema);
                __schema = schema;
            }
            return __schema;
        }

        public static Microsoft.Bond.TypeDef GetTypeDef(Microsoft.Bond.SchemaDef schema)
        {
            return new Microsoft.Bond.TypeDef()
            {
                id = Microsoft.Bond.BondDataType.BT_STRUCT,
                struct_def = GetStructDef(schema)
            };
        }

        protected static ushort GetStructDef(Microsoft.Bond.SchemaDef schema)
        {
            ushort index = 0;
            for(; index < schema.structs.Count; ++index)
            {
                if (schema.structs[index].metadata.qualified_name == __internal.sc_structQualifiedName)
                {
                    return index;
                }
            }

            Microsoft.Bond.StructDef structDef = new Microsoft.Bond.StructDef();
            structDef.metadata.name = __internal.sc_structName;
            structDef.metadata.qualified_name = __internal.sc_structQualifiedName;

            schema.structs.Add(structDef);

            Microsoft.Bond.FieldDef fieldDef = new Microsoft.Bond.FieldDef();
            fieldDef.id = __ordinals.ConferenceUri;
            fieldDef.metadata.name = Schema.ConferenceUri_meta.name;
            fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            fieldDef.metadata.default_value.nothing = true;
            fieldDef.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            structDef.fields.Add(fieldDef);


            fieldDef = new Microsoft.Bond.FieldDef();
            fieldDef.id = __ordinals.DomainName;
            fieldDef.metadata.name = Schema.DomainName_meta.name;
            fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            fieldDef.metadata.default_value.nothing = true;
            fieldDef.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            structDef.fields.Add(fieldDef);


            fieldDef = new Microsoft.Bond.FieldDef();
            fieldDef.id = __ordinals.UriScheme;
            fieldDef.metadata.name = Schema.UriScheme_meta.name;
            fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            fieldDef.metadata.default_value.nothing = true;
            fieldDef.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            structDef.fields.Add(fieldDef);

            return index;
        }



        public virtual bool MemberwiseCompare(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Conference that = obj as Conference;
            if (that == null)
            {
                return false;
            }

            return MemberwiseCompare(that);
        }

        public bool MemberwiseCompare(Conference other)
        {
            // Member-wise compare is performed in two phases: quick followed by deep.
            // This is to quickly handle common cases which can be evaluated quickly.
            // We put this requirement on all generated code.
            if (!MemberwiseCompareQuick(other))
            {
                return false;
            }
            return MemberwiseCompareDeep(other);
        }

        protected bool MemberwiseCompareQuick(Conference that)
        {
            bool result = true;
            result = result && (this.ConferenceUri == null) == (that.ConferenceUri == null);
            result = result && (this.ConferenceUri == null || this.ConferenceUri.Length == that.ConferenceUri.Length);
            result = result && (this.DomainName == null) == (that.DomainName == null);
            result = result && (this.DomainName == null || this.DomainName.Length == that.DomainName.Length);
            result = result && (this.UriScheme == null) == (that.UriScheme == null);
            result = result && (this.UriScheme == null || this.UriScheme.Length == that.UriScheme.Length);
            return result;
        }
        protected bool MemberwiseCompareDeep(Conference that)
        {
            bool result = true;
            result = result && (this.ConferenceUri == null || this.ConferenceUri == that.ConferenceUri);
            result = result && (this.DomainName == null || this.DomainName == that.DomainName);
            result = result && (this.UriScheme == null || this.UriScheme == that.UriScheme);
            return result;
        }

        override public string ToString() {
            return ToString(false, '\n');
        }

        public string ToString(bool valuesOnly, char separator) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            if (!valuesOnly)
            {
                builder.AppendFormat("{0}{1}{2}{1}", base.ToString(), separator, __internal.sc_structName);
            }

            string format = valuesOnly ? "{1}{2}" : "{0} = {1}{2}";

            builder.AppendFormat(format, "ConferenceUri", ConferenceUri, separator);
            builder.AppendFormat(format, "DomainName", DomainName, separator);
            builder.AppendFormat(format, "UriScheme", UriScheme, separator);

            return builder.ToString();
        }

        private static class Schema
        {
            public static readonly Microsoft.Bond.Metadata meta;
            public static readonly Microsoft.Bond.Metadata ConferenceUri_meta;
            public static readonly Microsoft.Bond.Metadata DomainName_meta;
            public static readonly Microsoft.Bond.Metadata UriScheme_meta;
            static Schema()
            {
                meta = new Microsoft.Bond.Metadata();
                ConferenceUri_meta = new Microsoft.Bond.Metadata();
                DomainName_meta = new Microsoft.Bond.Metadata();
                UriScheme_meta = new Microsoft.Bond.Metadata();



                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append("Conference");
                meta.name = builder.ToString();
                meta.qualified_name = "Microsoft.Applications.Telemetry.DataModels." + meta.name;
                ConferenceUri_meta.name = "ConferenceUri";
                ConferenceUri_meta.modifier = Microsoft.Bond.Modifier.Optional;
                DomainName_meta.name = "DomainName";
                DomainName_meta.modifier = Microsoft.Bond.Modifier.Optional;
                UriScheme_meta.name = "UriScheme";
                UriScheme_meta.modifier = Microsoft.Bond.Modifier.Optional;

            }
        }
        private static class __internal
        {
            public const string s_ConferenceUri = "ConferenceUri";
            public const string s_DomainName = "DomainName";
            public const string s_UriScheme = "UriScheme";

            public static readonly string sc_structName = Schema.meta.name;
            public static readonly string sc_structQualifiedName = Schema.meta.qualified_name;
        }
        private static class __ordinals
        {
            public const int ConferenceUri = 1;
            public const int DomainName = 2;
            public const int UriScheme = 3;
        }
    }
}
