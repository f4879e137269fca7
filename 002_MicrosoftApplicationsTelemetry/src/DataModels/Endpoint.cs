namespace Microsoft.Applications.Telemetry.DataModels
{
    /// <summary>
    /// The endpoint of a user. It has no fields of its own yet; readers skip whatever fields a
    /// payload holds for it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("bondc.exe", null)]
    public class Endpoint
        : Microsoft.Bond.IBondSerializable
        , Microsoft.Bond.IGenericSerializer
    {
        virtual public Microsoft.Bond.IBondSerializable Clone()
        {
            return new Endpoint();
        }

        virtual public void Read(
            Microsoft.Bond.IProtocolReader reader)
        {
            if (!reader.HasCapability(Microsoft.Bond.Protocol.TAGGED))
            {
                reader.ReadStructBegin();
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

                reader.Skip(var_type);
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
            writer.WriteStructBegin(Schema.meta, !isTopLevel, true);
            writer.WriteStructEnd(!isTopLevel);
        }

        public bool MemberwiseCompare(Endpoint that)
        {
            return that != null;
        }

        private static class Schema
        {
            public readonly static Microsoft.Bond.Metadata meta = new Microsoft.Bond.Metadata();

            static Schema()
            {
                meta.name = "Endpoint";
                meta.qualified_name = "Microsoft.Applications.Telemetry.DataModels." + meta.name;
            }
        }

        public static Microsoft.Bond.TypeDef GetTypeDef(Microsoft.Bond.SchemaDef schema)
        {
            System.UInt16 index = 0;

            for (; index < schema.structs.Count; ++index)
            {
                if (schema.structs[index].metadata.qualified_name == Schema.meta.qualified_name)
                {
                    break;
                }
            }

            if (index == schema.structs.Count)
            {
                var s = new Microsoft.Bond.StructDef();
                s.metadata.name = Schema.meta.name;
                s.metadata.qualified_name = Schema.meta.qualified_name;
                schema.structs.Add(s);
            }

            return new Microsoft.Bond.TypeDef {id = Microsoft.Bond.BondDataType.BT_STRUCT, struct_def = index};
        }
    }
}
