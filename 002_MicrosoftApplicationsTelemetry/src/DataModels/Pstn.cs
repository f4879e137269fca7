namespace Microsoft.Applications.Telemetry.DataModels
{
    /// <summary>
    /// A phone number of the public switched telephone network.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
    public class Pstn
        : Microsoft.Bond.IBondSerializable
        , Microsoft.Bond.IGenericSerializer
    {
        private System.String m_Number;

        public Pstn(System.String number)
            : this()
        {
            this.Number = number;
        }

        public Pstn()
        {
            this.Reset();
        }

        public System.String Number
        {
            get
            {
                return this.m_Number;
            }
            set
            {
                this.m_Number = value;
            }
        }

        public virtual void Reset()
        {
            this.m_Number = null;
        }

        virtual public Microsoft.Bond.IBondSerializable Clone()
        {
            return new Pstn(this.Number);
        }

        virtual public void Read(
            Microsoft.Bond.IProtocolReader reader)
        {
            this.Reset();

            if (!reader.HasCapability(Microsoft.Bond.Protocol.TAGGED))
            {
                reader.ReadStructBegin();
                if (!reader.HasCapability(Microsoft.Bond.Protocol.CAN_OMIT_FIELDS) || !reader.ReadFieldOmitted())
                {
                    this.Number = reader.ReadString();
                }

                reader.ReadStructEnd();
                return;
            }

            reader.ReadStructBegin(true);
            while (true)
            {
                Microsoft.Bond.BondDataType var_type;
                System.UInt16 var_id;
                reader.ReadFieldBegin(out var_type, out var_id);

                if (var_type == Microsoft.Bond.BondDataType.BT_STOP ||
                    var_type == Microsoft.Bond.BondDataType.BT_STOP_BASE)
                {
                    if (var_type == Microsoft.Bond.BondDataType.BT_STOP_BASE)
                    {
                        Microsoft.Bond.ReadHelper.SkipPartialStruct(reader);
                    }

                    break;
                }

                if (var_id == 1)
                {
                    this.Number = Microsoft.Bond.ReadHelper.ReadString(reader, var_type);
                }
                else
                {
                    reader.Skip(var_type);
                }

                reader.ReadFieldEnd();
            }

            reader.ReadStructEnd();
        }

        virtual public void Write(
            Microsoft.Bond.IProtocolWriter writer)
        {
            this.Write(writer, true);
        }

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

        protected void WriteInternal(Microsoft.Bond.IProtocolWriter writer, bool isTopLevel)
        {
            bool fieldOmitted = !writer.MayOmitFields;
            writer.WriteStructBegin(Schema.meta, !isTopLevel, true);

            if (fieldOmitted || this.m_Number != null)
            {
                writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, (ushort)1, Schema.Number_meta);
                writer.WriteString(this.m_Number);
                writer.WriteFieldEnd();
            }
            else
            {
                writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, (ushort)1, Schema.Number_meta);
            }

            writer.WriteStructEnd(!isTopLevel);
        }

        public bool MemberwiseCompare(Pstn that)
        {
            return that != null && this.Number == that.Number;
        }

        private static class Schema
        {
            public readonly static Microsoft.Bond.Metadata meta = new Microsoft.Bond.Metadata();
            public readonly static Microsoft.Bond.Metadata Number_meta = new Microsoft.Bond.Metadata();

            static Schema()
            {
                meta.name = "Pstn";
                meta.qualified_name = "Microsoft.Applications.Telemetry.DataModels." + meta.name;

                Number_meta.name = "Number";
                Number_meta.modifier = Microsoft.Bond.Modifier.Optional;
            }
        }

        public static Microsoft.Bond.TypeDef GetTypeDef(Microsoft.Bond.SchemaDef schema)
        {
            return new Microsoft.Bond.TypeDef {id = Microsoft.Bond.BondDataType.BT_STRUCT, struct_def = Pstn.GetStructDef(schema)};
        }

        protected static System.UInt16 GetStructDef(Microsoft.Bond.SchemaDef schema)
        {
            System.UInt16 index = 0;

            for (; index < schema.structs.Count; ++index)
            {
                if (schema.structs[index].metadata.qualified_name == Schema.meta.qualified_name)
                {
                    return index;
                }
            }

            var s = new Microsoft.Bond.StructDef();
            s.metadata.name = Schema.meta.name;
            s.metadata.qualified_name = Schema.meta.qualified_name;
            schema.structs.Add(s);

            var f = new Microsoft.Bond.FieldDef();
            f.id = 1;
            f.metadata.name = "Number";
            f.metadata.modifier = Microsoft.Bond.Modifier.Optional;
            f.metadata.default_value.nothing = true;
            f.type.id = Microsoft.Bond.BondDataType.BT_STRING;
            s.fields.Add(f);

            return index;
        }
    }
}
