namespace Microsoft.Applications.Telemetry.DataModels
{
    using pair_String_String = System.Collections.Generic.KeyValuePair<System.String, System.String>;

    [System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
    public class User
        : Microsoft.Bond.IBondSerializable
        , Microsoft.Bond.IGenericSerializer
    {
        private System.String m_Username;
        private System.String m_Prefix;
        private System.String m_UiVersion;
        private System.String m_Endpoint;
        private System.String m_EndpointType;
        private Pstn m_Pstn;
        private Endpoint m_EndpointComposite;
        private System.Collections.Generic.Dictionary<System.String, System.String> m_UserExtension;
        private System.String m_Email;

        public User(System.String username)
            : this()
        {
            if (string.IsNullOrWhiteSpace(username))
            {
                throw new System.ArgumentException("String value cannot be null or whitespace", "username");
            }

            this.Username = username;
        }

        public System.String Username
        {
            get
            {
                return this.m_Username;
            }
            set
            {
                this.m_Username = value;
            }
        }

        public System.String Prefix
        {
            get
            {
                return this.m_Prefix;
            }
            set
            {
                this.m_Prefix = value;
            }
        }

        public System.String UiVersion
        {
            get
            {
                return this.m_UiVersion;
            }
            set
            {
                this.m_UiVersion = value;
            }
        }

        public System.String Endpoint
        {
            get
            {
                return this.m_Endpoint;
            }
            set
            {
                this.m_Endpoint = value;
            }
        }

        public System.String EndpointType
        {
            get
            {
                return this.m_EndpointType;
            }
            set
            {
                this.m_EndpointType = value;
            }
        }

        public Pstn Pstn
        {
            get
            {
                return this.m_Pstn;
            }
            set
            {
                this.m_Pstn = value;
            }
        }

        public Endpoint EndpointComposite
        {
            get
            {
                return this.m_EndpointComposite;
            }
            set
            {
                this.m_EndpointComposite = value;
            }
        }

        public System.Collections.Generic.Dictionary<System.String, System.String> UserExtension
        {
            get
            {
                return this.m_UserExtension;
            }
            set
            {
                this.m_UserExtension = value;
            }
        }

        public System.String Email
        {
            get
            {
                return this.m_Email;
            }
            set
            {
                this.m_Email = value;
            }
        }

        /// <summary>
        /// This method returns fully qualified name of the type
        /// </summary>
        public static System.String GetFullyQualifiedName()
        {
            return __internal.sc_structQualifiedName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="User" /> class.
        /// </summary>
        public User()
        {
            this.Reset();
        }

        /// <summary>
        ///  This method resets the fields to default values.
        /// </summary>
        public virtual void Reset()
        {
            this.Reset(__internal.sc_structName, __internal.sc_structQualifiedName);
        }

        protected void Reset(
            System.String name,
            System.String qualifiedName)
        {
            this.ResetImpl(
                name,
                qualifiedName);
        }

        private void ResetImpl(
            System.String name,
            System.String qualifiedName)
        {
            this.m_Username = null;
            this.m_Prefix = null;
            this.m_UiVersion = null;
            this.m_Endpoint = null;
            this.m_EndpointType = null;
            this.m_Pstn = null;
            this.m_EndpointComposite = null;
            if (this.m_UserExtension == null)
            {
                this.m_UserExtension = new System.Collections.Generic.Dictionary<System.String, System.String>();
            }
            else
            {
                this.m_UserExtension.Clear();
            }

            this.m_Email = null;
        }

        /// <summary>
        /// <see cref="Microsoft.Bond.ICloneable{B}.Clone" />
        /// </summary>
        virtual public Microsoft.Bond.IBondSerializable Clone()
        {
            var clone = new User();
            this.CopyTo(clone);
            return clone;
        }

        /// <summary>
        ///  This method copies the contents of current instance
        ///  into <paramref name="that" />.
        /// <summary>
        ///  <param name="that">
        ///  Destination of copy
        ///  <example>Null is not a valid value for <paramref name="that" />.</example>
        /// </param>
        public void CopyTo(User that)
        {
            if (that == null)
            {
                throw new System.ArgumentNullException("that");
            }

            that.Username = this.Username;
            that.Prefix = this.Prefix;
            that.UiVersion = this.UiVersion;
            that.Endpoint = this.Endpoint;
            that.EndpointType = this.EndpointType;
            that.Pstn = this.Pstn == null ? null : (Pstn)this.Pstn.Clone();
            that.EndpointComposite = this.EndpointComposite == null ? null : (Endpoint)this.EndpointComposite.Clone();
            if (this.UserExtension != null)
            {
                if (that.UserExtension == null)
                {
                    that.UserExtension = new System.Collections.Generic.Dictionary<System.String, System.String>();
                }
                else
                {
                    that.UserExtension.Clear();
                }

                foreach (pair_String_String elem in this.UserExtension)
                {
                    System.String key = default(System.String);
                    System.String value = default(System.String);

                    key = elem.Key;
                    value = elem.Value;

                    that.UserExtension[key] = value;
                }
            }
            else
            {
                that.UserExtension = null;
            }

            that.Email = this.Email;
        }

        /// <summary>
        ///  This method unmarshals byte stream (in CompactBinary form) into 
        ///  current instance
        /// </summary>
        /// <param name="input">corresponds to position 0 of the serialized stream</param>
        virtual public void Unmarshal(
            System.IO.Stream input)
        {
            Microsoft.Bond.Marshaler.Unmarshal(input, this);
        }

        /// <summary>
        ///  This method unmarshals data conforming to 'schema' from the
        ///  stream into current instance
        /// </summary>
        /// <param name="input">corresponds to position 0 of the serialized stream</param>
        /// <param name="schema">Schema in the serialized stream.
        /// <example>Runtime schema cannot be used here.</example>
        /// </param>
        virtual public void Unmarshal(
            System.IO.Stream input,
            Microsoft.Bond.IBondSerializable schema)
        {
            Microsoft.Bond.Marshaler.Unmarshal(input, schema as Microsoft.Bond.SchemaDef, this);
        }

        /// <summary>
        /// This method deserializes from <paramref name="reader" /> into fields
        /// of current instance. Unknown fields are skipped.
        /// </summary>
        virtual public void Read(
            Microsoft.Bond.IProtocolReader reader)
        {
            if (!reader.HasCapability(Bond.Protocol.TAGGED))
            {
                this.ReadUntagged(reader);
                return;
            }

            if (reader.HasCapability(Bond.Protocol.CLONEABLE))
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

        /// <summary>
        /// This method deserializes from <paramref name="reader" /> into fields
        /// of current instance. Only the fields matching the <see paramref="schema" /> provided
        /// are deserialized. Rest of the payload is skipped.
        /// </summary>
        virtual public void Read(
            Microsoft.Bond.IProtocolReader reader,
            Microsoft.Bond.IBondSerializable schema)
        {
            Read(Microsoft.Bond.ProtocolHelper.CreateReader(reader, schema));
        }

        protected void ReadUntagged(Microsoft.Bond.IProtocolReader reader)
        {
            bool fieldOmitted = reader.HasCapability(Bond.Protocol.CAN_OMIT_FIELDS);

            Reset();
            reader.ReadStructBegin();

            if (!fieldOmitted || !reader.ReadFieldOmitted())
            {
                this.Username = reader.ReadString();
            }

            if (!fieldOmitted || !reader.ReadFieldOmitted())
            {
                this.Prefix = reader.ReadString();
            }

            if (!fieldOmitted || !reader.ReadFieldOmitted())
            {
                this.UiVersion = reader.ReadString();
            }

            if (!fieldOmitted || !reader.ReadFieldOmitted())
            {
                this.Endpoint = reader.ReadString();
            }

            if (!fieldOmitted || !reader.ReadFieldOmitted())
            {
                this.EndpointType = reader.ReadString();
            }

            if (!fieldOmitted || !reader.ReadFieldOmitted())
            {
                this.ReadField_impl_Pstn(reader, Microsoft.Bond.BondDataType.BT_LIST);
            }

            if (!fieldOmitted || !reader.ReadFieldOmitted())
            {
                this.ReadField_impl_EndpointComposite(reader, Microsoft.Bond.BondDataType.BT_LIST);
            }

            if (!fieldOmitted || !reader.ReadFieldOmitted())
            {
                this.ReadField_impl_UserExtension(reader, Microsoft.Bond.BondDataType.BT_MAP);
            }

            if (!fieldOmitted || !reader.ReadFieldOmitted())
            {
                this.Email = reader.ReadString();
            }

            reader.ReadStructEnd();
        }

        protected void Read(
            Microsoft.Bond.IProtocolReader reader,
            out bool isPartialStruct)
        {
            this.Reset();

            reader.ReadStructBegin(true);

            while (true)
            {
                Microsoft.Bond.BondDataType var_type = default(Microsoft.Bond.BondDataType);
                System.UInt16 var_id = default(System.UInt16);
                reader.ReadFieldBegin(out var_type, out var_id);
                    
                if (var_type == Microsoft.Bond.BondDataType.BT_STOP ||
                    var_type == Microsoft.Bond.BondDataType.BT_STOP_BASE)
                {
                    isPartialStruct = var_type == Microsoft.Bond.BondDataType.BT_STOP_BASE;
                    break;
                }

                switch (var_id)
                {
                    case 1: // Username
                        this.Username = Microsoft.Bond.ReadHelper.ReadString(reader, var_type);
                        break;
                    case 2: // Prefix
                        this.Prefix = Microsoft.Bond.ReadHelper.ReadString(reader, var_type);
                        break;
                    case 3: // UiVersion
                        this.UiVersion = Microsoft.Bond.ReadHelper.ReadString(reader, var_type);
                        break;
                    case 4: // Endpoint
                        this.Endpoint = Microsoft.Bond.ReadHelper.ReadString(reader, var_type);
                        break;
                    case 5: // EndpointType
                        this.EndpointType = Microsoft.Bond.ReadHelper.ReadString(reader, var_type);
                        break;
                    case 6: // Pstn
                        this.ReadField_impl_Pstn(reader, var_type);
                        break;
                    case 7: // EndpointComposite
                        this.ReadField_impl_EndpointComposite(reader, var_type);
                        break;
                    case 8: // UserExtension
                        this.ReadField_impl_UserExtension(reader, var_type);
                        break;
                    case 9: // Email
                        this.Email = Microsoft.Bond.ReadHelper.ReadString(reader, var_type);
                        break;
                    default:
                        reader.Skip(var_type);
                        break;
                }

                reader.ReadFieldEnd();
            }

            reader.ReadStructEnd();
        }

        private void ReadField_impl_Pstn(
            Microsoft.Bond.IProtocolReader reader,
            Microsoft.Bond.BondDataType typeInPayload)
        {
            Microsoft.Bond.ReadHelper.ValidateType(typeInPayload, Microsoft.Bond.BondDataType.BT_LIST);

            Microsoft.Bond.BondDataType elementType;
            uint count = default(uint);
            reader.ReadContainerBegin(out count, out elementType);
            Microsoft.Bond.ReadHelper.ValidateType(elementType, Microsoft.Bond.BondDataType.BT_STRUCT);
            if (count == 1)
            {
                if (m_Pstn == null)
                {
                    m_Pstn = new Pstn();
                }

                Microsoft.Bond.ReadHelper.ReadStruct(reader, m_Pstn, elementType);
            }
            else if (count != 0)
            {
                throw new Microsoft.Bond.ProtocolException("Unexpected size for Nullable. Expecting size<=1, got size=" + count);
            }

            reader.ReadContainerEnd();
        }

        private void ReadField_impl_EndpointComposite(
            Microsoft.Bond.IProtocolReader reader,
            Microsoft.Bond.BondDataType typeInPayload)
        {
            Microsoft.Bond.ReadHelper.ValidateType(typeInPayload, Microsoft.Bond.BondDataType.BT_LIST);

            Microsoft.Bond.BondDataType elementType;
            uint count = default(uint);
            reader.ReadContainerBegin(out count, out elementType);
            Microsoft.Bond.ReadHelper.ValidateType(elementType, Microsoft.Bond.BondDataType.BT_STRUCT);
            if (count == 1)
            {
                if (m_EndpointComposite == null)
                {
                    m_EndpointComposite = new Endpoint();
                }

                Microsoft.Bond.ReadHelper.ReadStruct(reader, m_EndpointComposite, elementType);
            }
            else if (count != 0)
            {
                throw new Microsoft.Bond.ProtocolException("Unexpected size for Nullable. Expecting size<=1, got size=" + count);
            }

            reader.ReadContainerEnd();
        }

        private void ReadField_impl_UserExtension(
            Microsoft.Bond.IProtocolReader reader,
            Microsoft.Bond.BondDataType typeInPayload)
        {
            Microsoft.Bond.ReadHelper.ValidateType(typeInPayload, Microsoft.Bond.BondDataType.BT_MAP);

            Microsoft.Bond.BondDataType keyType;
            Microsoft.Bond.BondDataType elementType;
            uint count = default(uint);
            reader.ReadContainerBegin(out count, out keyType, out elementType);
            for (uint i = 0; i < count; ++i)
            {
                System.String key = default(System.String);
                System.String value = default(System.String);

                key = Microsoft.Bond.ReadHelper.ReadString(reader, keyType);
                value = Microsoft.Bond.ReadHelper.ReadString(reader, elementType);

                this.m_UserExtension[key] = value;
            }

            reader.ReadContainerEnd();
        }

        /// <summary>
        /// This methods serializes the fields of current instance into
        /// <paramref name="writer" />.
        /// <see cref="Bond.ISerializableClass.Serialize((Bond.Protocol.ICompactProtocolWriter, System.Boolean)" />
        /// <see cref="Bond.ISerializableClass.Serialize(Bond.Protocol.ICompactProtocolWriter, Bond.Schema)" />
        /// <param name="writer">Any protocol object implementing IProtocolWriter</param>
        /// </summary>
        virtual public void Marshal(
            Microsoft.Bond.IProtocolWriter writer)
        {
            Microsoft.Bond.Marshaler.Marshal(this, writer);
        }

        /// <summary>
        /// This methods serializes the fields of current instance into
        /// <paramref name="writer" />. Also see <see cref="Microsoft.Bond.ISerializableClass.Serialize((Microsoft.Bond.Protocol.ICompactProtocolWriter, System.Boolean)"/>
        /// <see cref="Bond.ISerializableClass.Serialize(Bond.Protocol.ICompactProtocolWriter, Bond.Schema)" />
        /// </summary>
        virtual public void Write(
            Microsoft.Bond.IProtocolWriter writer)
        {
            this.Write(writer, true);
        }

        /// <summary>
        /// This methods serializes the fields of current instance into
        /// <paramref name="writer" />. Also see <see cref="Microsoft.Bond.ISerializableClass.Serialize(Microsoft.Bond.Protocol.ICompactProtocolWriter, System.Boolean)"/>
        /// <see cref="Bond.ISerializableClass.Serialize(Bond.Protocol.ICompactProtocolWriter, Bond.Schema)" />
        /// </summary>
        public void Write(
            Microsoft.Bond.IProtocolWriter writer,
            bool isTopLevel)
        {
            if (isTopLevel)
            {
                Microsoft.Bond.IProtocolWriter writer0 = writer.GetPass0Writer();
                if (writer0 != null)
                {
                    this.WriteInternal(writer0, isTopLevel);
                    this.WriteInternal(writer, isTopLevel);
                    writer.EndDoublePass();
                    return;
                }
            }

            this.WriteInternal(writer, isTopLevel);
        }

        /// <summary>
        /// This methods serializes the fields of current instance into
        /// <paramref name="writer" />, but only the fields of <paramref name="type" />.
        /// <see cref="Bond.ISerializableClass.Serialize((Bond.Protocol.ICompactProtocolWriter, System.Boolean)" />
        /// <see cref="Bond.ISerializableClass.Serialize(Bond.Protocol.ICompactProtocolWriter, Bond.Schema)" />
        /// </summary>
        /// <param name="writer">Any protocol object implementing IProtocolWriter</param>
        /// <example>
        /// <paramref name="type"/> can't be RuntimeSchema or SchemaDef and it can only
        /// refer to current type.
        /// </example>
        virtual public void Write(Microsoft.Bond.IProtocolWriter writer, System.Type type)
        {
            if (type == typeof(User)) this.Write(writer, true);
        }

        protected void WriteInternal(Microsoft.Bond.IProtocolWriter writer, bool isTopLevel)
        {
            bool fieldOmitted = !writer.MayOmitFields;
            writer.WriteStructBegin(Schema.meta, !isTopLevel, true);


            if (fieldOmitted || this.m_Username != null)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, (ushort)1, Schema.Username_meta);
                writer.WriteString(this.m_Username);
                writer.WriteFieldEnd();
            }
            else
            {
                // base is not saved and field is not pdefault
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, (ushort)1, Schema.Username_meta);
            }

            if (fieldOmitted || this.m_Prefix != null)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, (ushort)2, Schema.Prefix_meta);
                writer.WriteString(this.m_Prefix);
                writer.WriteFieldEnd();
            }
            else
            {
                // base is not saved and field is not pdefault
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, (ushort)2, Schema.Prefix_meta);
            }

            if (fieldOmitted || this.m_UiVersion != null)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, (ushort)3, Schema.UiVersion_meta);
                writer.WriteString(this.m_UiVersion);
                writer.WriteFieldEnd();
            }
            else
            {
                // base is not saved and field is not pdefault
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, (ushort)3, Schema.UiVersion_meta);
            }

            if (fieldOmitted || this.m_Endpoint != null)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, (ushort)4, Schema.Endpoint_meta);
                writer.WriteString(this.m_Endpoint);
                writer.WriteFieldEnd();
            }
            else
            {
                // base is not saved and field is not pdefault
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, (ushort)4, Schema.Endpoint_meta);
            }

            if (fieldOmitted || this.m_EndpointType != null)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, (ushort)5, Schema.EndpointType_meta);
                writer.WriteString(this.m_EndpointType);
                writer.WriteFieldEnd();
            }
            else
            {
                // base is not saved and field is not pdefault
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, (ushort)5, Schema.EndpointType_meta);
            }

            uint Pstn_Count = this.m_Pstn == null ? 0U : 1U;
            if (fieldOmitted || Pstn_Count != 0)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_LIST, (ushort)6, Schema.Pstn_meta);
                writer.WriteContainerBegin(Pstn_Count, Microsoft.Bond.BondDataType.BT_STRUCT);
                if (Pstn_Count != 0)
                {
                    this.m_Pstn.Write(writer, true);
                }

                writer.WriteContainerEnd();
                writer.WriteFieldEnd();
            }
            else
            {
                // base is not saved and field is not pdefault
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_LIST, (ushort)6, Schema.Pstn_meta);
            }

            uint EndpointComposite_Count = this.m_EndpointComposite == null ? 0U : 1U;
            if (fieldOmitted || EndpointComposite_Count != 0)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_LIST, (ushort)7, Schema.EndpointComposite_meta);
                writer.WriteContainerBegin(EndpointComposite_Count, Microsoft.Bond.BondDataType.BT_STRUCT);
                if (EndpointComposite_Count != 0)
                {
                    this.m_EndpointComposite.Write(writer, true);
                }

                writer.WriteContainerEnd();
                writer.WriteFieldEnd();
            }
            else
            {
                // base is not saved and field is not pdefault
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_LIST, (ushort)7, Schema.EndpointComposite_meta);
            }

            uint UserExtension_Count = (uint)m_UserExtension.Count;
            if (fieldOmitted || UserExtension_Count != 0)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_MAP, (ushort)8, Schema.UserExtension_meta);
                writer.WriteContainerBegin(UserExtension_Count, Microsoft.Bond.BondDataType.BT_STRING, Microsoft.Bond.BondDataType.BT_STRING);
                foreach (pair_String_String elem in this.m_UserExtension)
                {
                    writer.WriteString(elem.Key);
                    writer.WriteString(elem.Value);
                }

                writer.WriteContainerEnd();
                writer.WriteFieldEnd();
            }
            else
            {
                // base is not saved and field is not pdefault
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_MAP, (ushort)8, Schema.UserExtension_meta);
            }

            if (fieldOmitted || this.m_Email != null)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, (ushort)9, Schema.Email_meta);
                writer.WriteString(this.m_Email);
                writer.WriteFieldEnd();
            }
            else
            {
                // base is not saved and field is not pdefault
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, (ushort)9, Schema.Email_meta);
            }

            writer.WriteStructEnd(!isTopLevel);
        }

        virtual public Microsoft.Bond.IBondSerializable GetSchema()
        {
            return GetRuntimeSchema();
        }

        /// <summary>
        /// <see cref="Microsoft.Bond.Comparer.Equal(User, User)" />
        /// </summary>
        virtual public bool MemberwiseCompare(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            User that = obj as User;
            if (that == null)
            {
                return false;
            }

            return this.MemberwiseCompare(that);
        }

        /// <summary>
        /// <see cref="Microsoft.Bond.Comparer.Equal(User, User)" />
        /// </summary>
        public bool MemberwiseCompare(User other)
        {
            if (!this.MemberwiseCompareQuick(other))
            {
                return false;
            }

            return this.MemberwiseCompareDeep(other);
        }

        /// <summary>
        /// <see cref="Microsoft.Bond.Comparer.EqualQuick(User, User)" />
        /// </summary>
        protected bool MemberwiseCompareQuick(User that)
        {
            bool result = true;

            result = result && this.Username == null == (that.Username == null);
            result = result && (this.Username == null || this.Username.Length == that.Username.Length);

            result = result && this.Prefix == null == (that.Prefix == null);
            result = result && (this.Prefix == null || this.Prefix.Length == that.Prefix.Length);

            result = result && this.UiVersion == null == (that.UiVersion == null);
            result = result && (this.UiVersion == null || this.UiVersion.Length == that.UiVersion.Length);

            result = result && this.Endpoint == null == (that.Endpoint == null);
            result = result && (this.Endpoint == null || this.Endpoint.Length == that.Endpoint.Length);

            result = result && this.EndpointType == null == (that.EndpointType == null);
            result = result && (this.EndpointType == null || this.EndpointType.Length == that.EndpointType.Length);

            result = result && this.Pstn == null == (that.Pstn == null);

            result = result && this.EndpointComposite == null == (that.EndpointComposite == null);

            result = result && this.UserExtension == null == (that.UserExtension == null);
            result = result && (this.UserExtension == null || this.UserExtension.Count == that.UserExtension.Count);

            result = result && this.Email == null == (that.Email == null);
            result = result && (this.Email == null || this.Email.Length == that.Email.Length);

            return result;
        }

        /// <summary>
        /// <see cref="Microsoft.Bond.Comparer.EqualDeep(User, User)" />
        /// </summary>
        protected bool MemberwiseCompareDeep(User that)
        {
            bool result = true;

            result = result && (this.Username == null || this.Username == that.Username);
            result = result && (this.Prefix == null || this.Prefix == that.Prefix);
            result = result && (this.UiVersion == null || this.UiVersion == that.UiVersion);
            result = result && (this.Endpoint == null || this.Endpoint == that.Endpoint);
            result = result && (this.EndpointType == null || this.EndpointType == that.EndpointType);

            if (result && this.Pstn != null)
            {
                result = result && this.Pstn == null == (that.Pstn == null);
                result = result && (this.Pstn == null || this.Pstn.MemberwiseCompare(that.Pstn));
            }

            if (result && this.EndpointComposite != null)
            {
                result = result && this.EndpointComposite == null == (that.EndpointComposite == null);
                result = result && (this.EndpointComposite == null || this.EndpointComposite.MemberwiseCompare(that.EndpointComposite));
            }

            if (result && this.UserExtension != null && this.UserExtension.Count != 0)
            {
                System.String thatVal = default(System.String);
                foreach (pair_String_String elem in this.UserExtension)
                {
                    thatVal = null;
                    result =
                        result &&
                        that.UserExtension.TryGetValue(elem.Key, out thatVal);
                    if (result)
                    {
                        result =
                            result &&
                            thatVal == null == (elem.Value == null);
                        result =
                            result &&
                            (thatVal == null ||
                             thatVal.Length == elem.Value.Length);
                        result =
                            result &&
                            (thatVal == null || thatVal == elem.Value);
                    }

                    if (!result)
                    {
                        break;
                    }
                }
            }

            result = result && (this.Email == null || this.Email == that.Email);

            return result;
        }

        /// <summary>
        /// This method returns string representation of the fields of the current instance
        /// </summary>
        public override System.String ToString()
        {
            return this.ToString(false, '\n');
        }

        /// <summary>
        /// This method returns string representation of the fields of the current instance
        /// </summary>
        public System.String ToString(bool valuesOnly, char separator)
        {
            System.Text.StringBuilder writer = new System.Text.StringBuilder();

            if (valuesOnly == false)
            {
                writer.AppendFormat("{0}{1}{2}{1}", base.ToString(), separator, __internal.sc_structName);
            }

            System.String format = valuesOnly ? "{1}{2}" : "{0} = {1}{2}";

            writer.AppendFormat(format, __internal.s_Username, this.Username, separator);
            writer.AppendFormat(format, __internal.s_Prefix, this.Prefix, separator);
            writer.AppendFormat(format, __internal.s_UiVersion, this.UiVersion, separator);
            writer.AppendFormat(format, __internal.s_Endpoint, this.Endpoint, separator);
            writer.AppendFormat(format, __internal.s_EndpointType, this.EndpointType, separator);
            writer.AppendFormat(format, __internal.s_Pstn, this.Pstn, separator);
            writer.AppendFormat(format, __internal.s_EndpointComposite, this.EndpointComposite, separator);
            writer.AppendFormat(format, __internal.s_UserExtension, this.UserExtension, separator);
            writer.AppendFormat(format, __internal.s_Email, this.Email, separator);

            return writer.ToString();
        }

        private static class __internal
        {
            public readonly static System.String sc_structName = Schema.meta.name;
            public readonly static System.String sc_structQualifiedName = Schema.meta.qualified_name;

            public const System.String s_Username = "Username";
            public const System.String s_Prefix = "Prefix";
            public const System.String s_UiVersion = "UiVersion";
            public const System.String s_Endpoint = "Endpoint";
            public const System.String s_EndpointType = "EndpointType";
            public const System.String s_Pstn = "Pstn";
            public const System.String s_EndpointComposite = "EndpointComposite";
            public const System.String s_UserExtension = "UserExtension";
            public const System.String s_Email = "Email";
        }

        private static class Schema
        {
            public readonly static Microsoft.Bond.Metadata meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata Username_meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata Prefix_meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata UiVersion_meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata Endpoint_meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata EndpointType_meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata Pstn_meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata EndpointComposite_meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata UserExtension_meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata Email_meta = new Microsoft.Bond.Metadata();

            static Schema()
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append("User");
                meta.name = builder.ToString();
        
                meta.qualified_name = "Microsoft.Applications.Telemetry.DataModels." + meta.name;

                Username_meta.name = "Username";
                Username_meta.modifier = Microsoft.Bond.Modifier.Optional;

                Prefix_meta.name = "Prefix";
                Prefix_meta.modifier = Microsoft.Bond.Modifier.Optional;

                UiVersion_meta.name = "UiVersion";
                UiVersion_meta.modifier = Microsoft.Bond.Modifier.Optional;

                Endpoint_meta.name = "Endpoint";
                Endpoint_meta.modifier = Microsoft.Bond.Modifier.Optional;

                EndpointType_meta.name = "EndpointType";
                EndpointType_meta.modifier = Microsoft.Bond.Modifier.Optional;

                Pstn_meta.name = "Pstn";
                Pstn_meta.modifier = Microsoft.Bond.Modifier.Optional;

                EndpointComposite_meta.name = "EndpointComposite";
                EndpointComposite_meta.modifier = Microsoft.Bond.Modifier.Optional;

                UserExtension_meta.name = "UserExtension";
                UserExtension_meta.modifier = Microsoft.Bond.Modifier.Optional;

                Email_meta.name = "Email";
                Email_meta.modifier = Microsoft.Bond.Modifier.Optional;
            }
        }

        private static class __ordinals
        {
            public const int Username = 1;
            public const int Prefix = 2;
            public const int UiVersion = 3;
            public const int Endpoint = 4;
            public const int EndpointType = 5;
            public const int Pstn = 6;
            public const int EndpointComposite = 7;
            public const int UserExtension = 8;
            public const int Email = 9;
        }

        // returns a lazily initialized runtime Schema instance for this type. The same
        // instance is returned if it is called multiple times.
        private static volatile Microsoft.Bond.SchemaDef __schema;
        public static Microsoft.Bond.SchemaDef GetRuntimeSchema()
        {
            if (__schema == null)
            {
                var tmp = new Microsoft.Bond.SchemaDef();
                tmp.root = User.GetTypeDef(tmp);
                __schema = tmp;
            }

            return __schema;
        }

        public static Microsoft.Bond.TypeDef GetTypeDef(Microsoft.Bond.SchemaDef schema)
        {
            return new Microsoft.Bond.TypeDef {id = Microsoft.Bond.BondDataType.BT_STRUCT, struct_def = User.GetStructDef(schema)};
        }

        protected static System.UInt16 GetStructDef(Microsoft.Bond.SchemaDef schema)
        {
            System.UInt16 index = 0;

            for (; index < schema.structs.Count; ++index)
            {
                if (schema.structs[index].metadata.qualified_name == __internal.sc_structQualifiedName)
                {
                    return index;
                }
            }

            var s = new Microsoft.Bond.StructDef();
            s.metadata.name = __internal.sc_structName;
            s.metadata.qualified_name = __internal.sc_structQualifiedName;
            schema.structs.Add(s);

            var f = new Microsoft.Bond.FieldDef();

            // Field Username
            f.id = 1;
            f.metadata.name = "Username";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = true;
            f.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            s.fields.Add(f);

            // Field Prefix
            f = new Microsoft.Bond.FieldDef();
            f.id = 2;
            f.metadata.name = "Prefix";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = true;
            f.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            s.fields.Add(f);

            // Field UiVersion
            f = new Microsoft.Bond.FieldDef();
            f.id = 3;
            f.metadata.name = "UiVersion";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = true;
            f.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            s.fields.Add(f);

            // Field Endpoint
            f = new Microsoft.Bond.FieldDef();
            f.id = 4;
            f.metadata.name = "Endpoint";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = true;
            f.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            s.fields.Add(f);

            // Field EndpointType
            f = new Microsoft.Bond.FieldDef();
            f.id = 5;
            f.metadata.name = "EndpointType";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = true;
            f.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            s.fields.Add(f);

            // Field Pstn
            f = new Microsoft.Bond.FieldDef();
            f.id = 6;
            f.metadata.name = "Pstn";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = false;
            f.type.id = Microsoft.Bond.BondDataType.BT_LIST;

            f.type.element = new Microsoft.Bond.TypeDef();
            f.type.element = Pstn.GetTypeDef(schema);

            s.fields.Add(f);

            // Field EndpointComposite
            f = new Microsoft.Bond.FieldDef();
            f.id = 7;
            f.metadata.name = "EndpointComposite";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = false;
            f.type.id = Microsoft.Bond.BondDataType.BT_LIST;

            f.type.element = new Microsoft.Bond.TypeDef();
            f.type.element = Microsoft.Applications.Telemetry.DataModels.Endpoint.GetTypeDef(schema);

            s.fields.Add(f);

            // Field UserExtension
            f = new Microsoft.Bond.FieldDef();
            f.id = 8;
            f.metadata.name = "UserExtension";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = false;
            f.type.id = Microsoft.Bond.BondDataType.BT_MAP;

            f.type.key = new Microsoft.Bond.TypeDef();
            f.type.element = new Microsoft.Bond.TypeDef();
            f.type.key.id = Microsoft.Bond.BondDataType.BT_STRING;
            f.type.element.id = Microsoft.Bond.BondDataType.BT_STRING;

            s.fields.Add(f);

            // Field Email
            f = new Microsoft.Bond.FieldDef();
            f.id = 9;
            f.metadata.name = "Email";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = true;
            f.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            s.fields.Add(f);

            return index;
        }
    }
}
