namespace Microsoft.Applications.Telemetry.DataModels {
  using Microsoft.Applications.Telemetry;
  using Microsoft.Bond;
  
  // PII
  [System.CodeDom.Compiler.GeneratedCodeAttribute("bondc.exe", null)]
  public class PII : IBondSerializable, Microsoft.Bond.IGenericSerializer
  {
  
      private PIIScrubber m_ScrubType;
      public PIIScrubber ScrubType
      {
          get { return m_ScrubType; }
          set { m_ScrubType = value; }
      }
  
      private PIIKind m_Kind;
      public PIIKind Kind
      {
          get { return m_Kind; }
          set { m_Kind = value; }
      }
  
      private string m_RawContent;
      public string RawContent
      {
          get { return m_RawContent; }
          set { m_RawContent = value; }
      }
  
  
      public static string GetFullyQualifiedName()
      {
          return __internal.sc_structQualifiedName;
      }
  
      public PII() {
          Reset();
      }
  
      public virtual void Reset()
      {
          Reset(__internal.sc_structName, __internal.sc_structQualifiedName);
      }
  
      protected void Reset(string name, string qualifiedName)
      {
          this.ResetImpl(name, qualifiedName);
      }
      private void ResetImpl(string name, string qualifiedName)
      {
          m_ScrubType = PIIScrubber.NotSet;
          m_Kind = PIIKind.NotSet;
          m_RawContent = null;
      }
  
      public virtual IBondSerializable Clone()
      {
          PII that = new PII();
          CopyTo(that);
          return that;
      }
      
      public void CopyTo(PII that)
      {
          if (that == null) {
              throw new System.ArgumentNullException("that");
          }
          that.ScrubType = ScrubType;
          that.Kind = Kind;
          that.RawContent = RawContent;
      }
  
  
      public virtual void Unmarshal(System.IO.Stream input)
      {
          Microsoft.Bond.Marshaler.Unmarshal<PII>(input, this);
      }
      
      public virtual void Unmarshal(System.IO.Stream input, Microsoft.Bond.IBondSerializable schema)
      {
          Microsoft.Bond.Marshaler.Unmarshal<PII>(input, schema as Microsoft.Bond.SchemaDef, this);
      }
  
  
  
  
  
  
  
  
      public virtual void Read(Microsoft.Bond.IProtocolReader reader)
      {
          if (reader.HasCapability(Microsoft.Bond.Protocol.TAGGED))
          {
              if (reader.HasCapability(Microsoft.Bond.Protocol.CLONEABLE)) {
                  reader = reader.Clone();
              }
              bool isPartialStruct;
              Read(reader, out isPartialStruct);
              if (isPartialStruct) {
                  Microsoft.Bond.ReadHelper.SkipPartialStruct(reader);
              }
          }
          else
          {
              ReadUntagged(reader);
          }
      }
  
      public virtual void Read(Microsoft.Bond.IProtocolReader reader, Microsoft.Bond.IBondSerializable schema)
      {
          Read(Microsoft.Bond.ProtocolHelper.CreateReader(reader, schema));
      }
  
      protected void ReadUntagged(Microsoft.Bond.IProtocolReader reader)
      {
          var omitFields = reader.HasCapability(Microsoft.Bond.Protocol.CAN_OMIT_FIELDS);
          Reset();
          reader.ReadStructBegin();
          if (!omitFields || !reader.ReadFieldOmitted()) {
              ScrubType = (PIIScrubber)reader.ReadInt32();
          }
          if (!omitFields || !reader.ReadFieldOmitted()) {
              Kind = (PIIKind)reader.ReadInt32();
          }
          if (!omitFields || !reader.ReadFieldOmitted()) {
              RawContent = reader.ReadString();
          }
          reader.ReadStructEnd();
      }
  
      protected void Read(Microsoft.Bond.IProtocolReader reader, out bool isPartialStruct)
      {
          this.Reset();
          reader.ReadStructBegin(true);
          while (true)
          {
              Microsoft.Bond.BondDataType type = Microsoft.Bond.BondDataType.BT_STOP;
              ushort id = ushort.MaxValue;
              reader.ReadFieldBegin(out type, out id);
              if (type == Microsoft.Bond.BondDataType.BT_STOP || type == Microsoft.Bond.BondDataType.BT_STOP_BASE) {
                  isPartialStruct = (type == Microsoft.Bond.BondDataType.BT_STOP_BASE);
                  break;
              }
  
              switch (id)
              {
              case 1:
                  ScrubType = (PIIScrubber)Microsoft.Bond.ReadHelper.ReadInt32(reader, type);
                  break;
              case 2:
                  Kind = (PIIKind)Microsoft.Bond.ReadHelper.ReadInt32(reader, type);
                  break;
              case 3:
                  RawContent = Microsoft.Bond.ReadHelper.ReadString(reader, type);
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
          Microsoft.Bond.Marshaler.Marshal<PII>(this, writer);
      }
  
      public virtual void Write(Microsoft.Bond.IProtocolWriter writer)
      {
          Write(writer, true);
      }
  
      public void Write(Microsoft.Bond.IProtocolWriter writer, bool isTopLevel)
      {
          if (isTopLevel)
          {
              var pass0Writer = writer.GetPass0Writer();
              if (pass0Writer != null)
              {
                  WriteInternal(pass0Writer, isTopLevel);
                  WriteInternal(writer, isTopLevel);
                  writer.EndDoublePass();
                  return;
              }
          }
          WriteInternal(writer, isTopLevel);
      }
  
      public virtual void Write(Microsoft.Bond.IProtocolWriter writer, System.Type type)
      {
          if (type == typeof(PII))
          {
              Write(writer, true);
          }
      }
  
      protected void WriteInternal(Microsoft.Bond.IProtocolWriter writer, bool isTopLevel)
      {
          bool omitFields = !writer.MayOmitFields;
          writer.WriteStructBegin(Schema.meta, !isTopLevel, true);
          if ((omitFields || !Schema.ScrubType_meta.default_value.Equals(System.Convert.ToInt32(ScrubType)))) {
              writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_INT32, 1, Schema.ScrubType_meta);
              writer.WriteInt32((int)ScrubType);
              writer.WriteFieldEnd();
          } else {
              writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_INT32, 1, Schema.ScrubType_meta);
          }
          if ((omitFields || !Schema.Kind_meta.default_value.Equals(System.Convert.ToInt32(Kind)))) {
              writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_INT32, 2, Schema.Kind_meta);
              writer.WriteInt32((int)Kind);
              writer.WriteFieldEnd();
          } else {
              writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_INT32, 2, Schema.Kind_meta);
          }
          if ((omitFields || RawContent != null)) {
              writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_STRING, 3, Schema.RawContent_meta);
              writer.WriteString(RawContent);
              writer.WriteFieldEnd();
          } else {
              writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_STRING, 3, Schema.RawContent_meta);
          }
          writer.WriteStructEnd(!isTopLevel);
      }
  
  
      public virtual Microsoft.Bond.IBondSerializable GetSchema()
      {
          return GetRuntimeSchema();
      }
      
      static volatile Microsoft.Bond.SchemaDef __schema;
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
          return new Microsoft.Bond.TypeDef
          {
              id = Microsoft.Bond.BondDataType.BT_STRUCT,
              struct_def = GetStructDef(schema)
          };
      }
  
      protected static ushort GetStructDef(Microsoft.Bond.SchemaDef schema)
      {
          for (ushort i = 0; i < schema.structs.Count; ++i)
          {
              if (schema.structs[i].metadata.qualified_name == __internal.sc_structQualifiedName) {
                  return i;
              }
          }
  
          Microsoft.Bond.StructDef structDef = new Microsoft.Bond.StructDef();
          structDef.metadata.name = __internal.sc_structName;
          structDef.metadata.qualified_name = __internal.sc_structQualifiedName;
          schema.structs.Add(structDef);
  
          Microsoft.Bond.FieldDef fieldDef;
          fieldDef = new Microsoft.Bond.FieldDef();
          fieldDef.id = 1;
          fieldDef.metadata.name = __internal.s_ScrubType;
          fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
          fieldDef.metadata.default_value.nothing = false;
          fieldDef.metadata.default_value.int_value = System.Convert.ToInt64(PIIScrubber.NotSet);
          fieldDef.type.id = Microsoft.Bond.BondDataType.BT_INT32;
          structDef.fields.Add(fieldDef);
          fieldDef = new Microsoft.Bond.FieldDef();
          fieldDef.id = 2;
          fieldDef.metadata.name = __internal.s_Kind;
          fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
          fieldDef.metadata.default_value.nothing = false;
          fieldDef.metadata.default_value.int_value = System.Convert.ToInt64(PIIKind.NotSet);
          fieldDef.type.id = Microsoft.Bond.BondDataType.BT_INT32;
          structDef.fields.Add(fieldDef);
          fieldDef = new Microsoft.Bond.FieldDef();
          fieldDef.id = 3;
          fieldDef.metadata.name = __internal.s_RawContent;
          fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
          fieldDef.metadata.default_value.nothing = true;
          fieldDef.type.id = Microsoft.Bond.BondDataType.BT_STRING;
          structDef.fields.Add(fieldDef);
          return (ushort)(schema.structs.Count - 1);
      }
  
  
  
      public virtual bool MemberwiseCompare(object obj)
      {
          if (obj == null) { return false; }
          PII that = obj as PII;
          if (that == null) { return false; }
          return MemberwiseCompare(that);
      }
      
      public bool MemberwiseCompare(PII other)
      {
          if (!MemberwiseCompareQuick(other)) { return false; }
          return MemberwiseCompareDeep(other);
      }
  
      protected bool MemberwiseCompareQuick(PII that)
      {
          bool eq = true;
          eq = eq && this.ScrubType == that.ScrubType;
          eq = eq && this.Kind == that.Kind;
          eq = eq && (this.RawContent == null) == (that.RawContent == null);
          eq = eq && (this.RawContent == null || this.RawContent.Length == that.RawContent.Length);
          return eq;
      }
  
      protected bool MemberwiseCompareDeep(PII that)
      {
          bool eq = true;
          eq = eq && (this.RawContent == null || this.RawContent == that.RawContent);
          return eq;
      }
  
  
      public override string ToString()
      {
          return ToString(false, '\n');
      }
  
      public string ToString(bool valuesOnly, char separator)
      {
          System.Text.StringBuilder sb = new System.Text.StringBuilder();
          if (!valuesOnly) {
              sb.AppendFormat("{0}{1}{2}{1}", base.ToString(), separator, __internal.sc_structName);
          }
          string fmt = valuesOnly ? "{1}{2}" : "{0} = {1}{2}";
          sb.AppendFormat(fmt, __internal.s_ScrubType, ScrubType, separator);
          sb.AppendFormat(fmt, __internal.s_Kind, Kind, separator);
          sb.AppendFormat(fmt, __internal.s_RawContent, RawContent, separator);
          return sb.ToString();
      }
  
  
      private static class __internal
      {
          public const string s_ScrubType = "ScrubType";
          public const string s_Kind = "Kind";
          public const string s_RawContent = "RawContent";
          public static readonly string sc_structName = Microsoft.Applications.Telemetry.DataModels.PII.Schema.meta.name;
          public static readonly string sc_structQualifiedName = Microsoft.Applications.Telemetry.DataModels.PII.Schema.meta.qualified_name;
      }
  
      private static class __ordinals
      {
          public const int ScrubType = 1;
          public const int Kind = 2;
          public const int RawContent = 3;
      }
  
      private static class Schema
      {
          public static readonly Microsoft.Bond.Metadata meta;
          public static readonly Microsoft.Bond.Metadata ScrubType_meta;
          public static readonly Microsoft.Bond.Metadata Kind_meta;
          public static readonly Microsoft.Bond.Metadata RawContent_meta;
          static Schema()
          {
              meta = new Microsoft.Bond.Metadata();
              ScrubType_meta = new Microsoft.Bond.Metadata();
              Kind_meta = new Microsoft.Bond.Metadata();
              RawContent_meta = new Microsoft.Bond.Metadata();
              System.Text.StringBuilder sb = new System.Text.StringBuilder();
              sb.Append(@"PII");
              meta.name = sb.ToString();
              meta.qualified_name = "Microsoft.Applications.Telemetry.DataModels." + meta.name;
              ScrubType_meta.name = @"ScrubType";
              ScrubType_meta.modifier = Microsoft.Bond.Modifier.Optional;
              ScrubType_meta.default_value.int_value = System.Convert.ToInt64(PIIScrubber.NotSet);
              Kind_meta.name = @"Kind";
              Kind_meta.modifier = Microsoft.Bond.Modifier.Optional;
              Kind_meta.default_value.int_value = System.Convert.ToInt64(PIIKind.NotSet);
              RawContent_meta.name = @"RawContent";
              RawContent_meta.modifier = Microsoft.Bond.Modifier.Optional;
          }
      }
  }
}
