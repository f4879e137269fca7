namespace Microsoft.Applications.Telemetry.DataModels {
  using Microsoft.Applications.Telemetry;
  using Microsoft.Applications.Telemetry.DataModels;
  using Microsoft.Bond;
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("bondc.exe", null)]
  public class ClientToCollectorRequest : IBondSerializable, Microsoft.Bond.IGenericSerializer
  {
  
      private System.Collections.Generic.List<DataPackage> m_DataPackages;
      public System.Collections.Generic.List<DataPackage> DataPackages
      {
          get { return m_DataPackages; }
          set { m_DataPackages = value; }
      }
  
      private int m_RequestRetryCount;
      public int RequestRetryCount
      {
          get { return m_RequestRetryCount; }
          set { m_RequestRetryCount = value; }
      }
  
  
      public static string GetFullyQualifiedName()
      {
          return __internal.sc_structQualifiedName;
      }
  
      public ClientToCollectorRequest() {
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
          if (m_DataPackages != null) {
              m_DataPackages.Clear();
          } else {
              m_DataPackages = new System.Collections.Generic.List<DataPackage>();
          }
          m_RequestRetryCount = 0;
      }
  
      public virtual IBondSerializable Clone()
      {
          ClientToCollectorRequest that = new ClientToCollectorRequest();
          CopyTo(that);
          return that;
      }
      
      public void CopyTo(ClientToCollectorRequest that)
      {
          if (that == null) {
              throw new System.ArgumentNullException("that");
          }
          if (this.DataPackages != null)
          {
              if (that.DataPackages == null) {
                  that.DataPackages = new System.Collections.Generic.List<DataPackage>();
              } else {
                  that.DataPackages.Clear();
              }
              DataPackage temp;
              foreach (DataPackage elem in this.DataPackages)
              {
                  temp = null;
                  temp = elem == null ? null : (DataPackage)elem.Clone();
                  that.DataPackages.Add(temp);
              }
          } else {
              that.DataPackages = null;
          }
          that.RequestRetryCount = RequestRetryCount;
      }
  
  
      public virtual void Unmarshal(System.IO.Stream input)
      {
          Microsoft.Bond.Marshaler.Unmarshal<ClientToCollectorRequest>(input, this);
      }
      
      public virtual void Unmarshal(System.IO.Stream input, Microsoft.Bond.IBondSerializable schema)
      {
          Microsoft.Bond.Marshaler.Unmarshal<ClientToCollectorRequest>(input, schema as Microsoft.Bond.SchemaDef, this);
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
              this.ReadField_impl_DataPackages(reader, Microsoft.Bond.BondDataType.BT_LIST);
          }
          if (!omitFields || !reader.ReadFieldOmitted()) {
              RequestRetryCount = reader.ReadInt32();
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
              case 1: {
                  this.ReadField_impl_DataPackages(reader, type);
                  break; }
              case 2:
                  RequestRetryCount = Microsoft.Bond.ReadHelper.ReadInt32(reader, type);
                  break;
              default:
                  reader.Skip(type);
                  break;
              }
              reader.ReadFieldEnd();
          }
          reader.ReadStructEnd();
      }
      private void ReadField_impl_DataPackages(Microsoft.Bond.IProtocolReader reader, Microsoft.Bond.BondDataType typeInPayload)
      {
          // Validate that the type actually being read is expected.
          Microsoft.Bond.ReadHelper.ValidateType(typeInPayload, Microsoft.Bond.BondDataType.BT_LIST);
  
          Microsoft.Bond.BondDataType elementType;
          uint count;
          reader.ReadContainerBegin(out count, out elementType);
          // Only validate element type for initial read
          Microsoft.Bond.ReadHelper.ValidateType(elementType, Microsoft.Bond.BondDataType.BT_STRUCT);
          if (m_DataPackages.Capacity < count) {
              m_DataPackages.Capacity = (int)count;
          }
          for (uint i = 0; i < count; ++i)
          {
              DataPackage element = new DataPackage();
              Microsoft.Bond.ReadHelper.ReadStruct<DataPackage>(reader, element, elementType);
              m_DataPackages.Add(element);
          }
          reader.ReadContainerEnd();
      }
  
  
  
  
  
  
  
  
  
  
  
  
  
  
  
  
  
  
  
      public virtual void Marshal(Microsoft.Bond.IProtocolWriter writer)
      {
          Microsoft.Bond.Marshaler.Marshal<ClientToCollectorRequest>(this, writer);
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
          if (type == typeof(ClientToCollectorRequest))
          {
              Write(writer, true);
          }
      }
  
      protected void WriteInternal(Microsoft.Bond.IProtocolWriter writer, bool isTopLevel)
      {
          bool omitFields = !writer.MayOmitFields;
          writer.WriteStructBegin(Schema.meta, !isTopLevel, true);
          uint num = (uint)this.m_DataPackages.Count;
          if ((omitFields || num != 0)) {
              writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_LIST, 1, Schema.DataPackages_meta);
              writer.WriteContainerBegin(num, Microsoft.Bond.BondDataType.BT_STRUCT);
              for (int i = 0; i < num; ++i) {
                  this.m_DataPackages[i].Write(writer, true);
              }
              writer.WriteContainerEnd();
              writer.WriteFieldEnd();
          } else {
              writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_LIST, 1, Schema.DataPackages_meta);
          }
          if ((omitFields || !Schema.RequestRetryCount_meta.default_value.Equals(m_RequestRetryCount))) {
              writer.WriteFieldBegin(Microsoft.Bond.BondDataType.BT_INT32, 2, Schema.RequestRetryCount_meta);
              writer.WriteInt32(m_RequestRetryCount);
              writer.WriteFieldEnd();
          } else {
              writer.WriteFieldOmitted(Microsoft.Bond.BondDataType.BT_INT32, 2, Schema.RequestRetryCount_meta);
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
          fieldDef.metadata.name = __internal.s_DataPackages;
          fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
          fieldDef.metadata.default_value.nothing = false;
          fieldDef.type.id = Microsoft.Bond.BondDataType.BT_LIST;
          fieldDef.type.element = new Microsoft.Bond.TypeDef();
          fieldDef.type.element = Microsoft.Applications.Telemetry.DataModels.DataPackage.GetTypeDef(schema);
          structDef.fields.Add(fieldDef);
          fieldDef = new Microsoft.Bond.FieldDef();
          fieldDef.id = 2;
          fieldDef.metadata.name = __internal.s_RequestRetryCount;
          fieldDef.metadata.modifier = Microsoft.Bond.Modifier.Optional;
          fieldDef.metadata.default_value.nothing = false;
          fieldDef.metadata.default_value.int_value = 0L;
          fieldDef.type.id = Microsoft.Bond.BondDataType.BT_INT32;
          structDef.fields.Add(fieldDef);
          return (ushort)schema.structs.IndexOf(structDef);
      }
  
  
  
      public virtual bool MemberwiseCompare(object obj)
      {
          if (obj == null) { return false; }
          ClientToCollectorRequest that = obj as ClientToCollectorRequest;
          if (that == null) { return false; }
          return MemberwiseCompare(that);
      }
      
      public bool MemberwiseCompare(ClientToCollectorRequest other)
      {
          if (!MemberwiseCompareQuick(other)) { return false; }
          return MemberwiseCompareDeep(other);
      }
  
      protected bool MemberwiseCompareQuick(ClientToCollectorRequest that)
      {
          bool eq = true;
          eq = eq && (this.DataPackages == null) == (that.DataPackages == null);
          eq = eq && (this.DataPackages == null || this.DataPackages.Count == that.DataPackages.Count);
          eq = eq && this.RequestRetryCount == that.RequestRetryCount;
          return eq;
      }
  
      protected bool MemberwiseCompareDeep(ClientToCollectorRequest that)
      {
          bool eq = true;
          if (eq && this.DataPackages != null)
          {
              System.Collections.Generic.List<DataPackage>.Enumerator it1 = this.DataPackages.GetEnumerator();
              System.Collections.Generic.List<DataPackage>.Enumerator it2 = that.DataPackages.GetEnumerator();
              while (it1.MoveNext() && it2.MoveNext()) {
                  eq = eq && (it1.Current == null) == (it2.Current == null);
                  eq = eq && (it1.Current == null || it1.Current.MemberwiseCompare(it2.Current));
                  if (!eq) { break; }
              }
          }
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
          sb.AppendFormat(fmt, __internal.s_DataPackages, DumpList(DataPackages), separator);
          sb.AppendFormat(fmt, __internal.s_RequestRetryCount, RequestRetryCount, separator);
          return sb.ToString();
      }
  
      private string DumpList<T_DumpList_Type>(System.Collections.Generic.IEnumerable<T_DumpList_Type> list)
      {
          if (list == null) {
              return "-";
          }
          System.Text.StringBuilder sb = new System.Text.StringBuilder();
          bool firstItem = true;
          foreach (T_DumpList_Type elem in list)
          {
              if (!firstItem)
              {
                  sb.Append(';');
              }
              sb.Append(elem.ToString());
              firstItem = false;
          }
          return sb.ToString();
      }
  
      private static class __internal
      {
          public const string s_DataPackages = "DataPackages";
          public const string s_RequestRetryCount = "RequestRetryCount";
          public static readonly string sc_structName = Microsoft.Applications.Telemetry.DataModels.ClientToCollectorRequest.Schema.meta.name;
          public static readonly string sc_structQualifiedName = Microsoft.Applications.Telemetry.DataModels.ClientToCollectorRequest.Schema.meta.qualified_name;
      }
  
      private static class __ordinals
      {
          public const int DataPackages = 1;
          public const int RequestRetryCount = 2;
      }
  
      private static class Schema
      {
          public static readonly Microsoft.Bond.Metadata meta;
          public static readonly Microsoft.Bond.Metadata DataPackages_meta;
          public static readonly Microsoft.Bond.Metadata RequestRetryCount_meta;
          static Schema()
          {
              meta = new Microsoft.Bond.Metadata();
              DataPackages_meta = new Microsoft.Bond.Metadata();
              RequestRetryCount_meta = new Microsoft.Bond.Metadata();
              System.Text.StringBuilder sb = new System.Text.StringBuilder();
              sb.Append(@"ClientToCollectorRequest");
              meta.name = sb.ToString();
              meta.qualified_name = "Microsoft.Applications.Telemetry.DataModels." + meta.name;
              DataPackages_meta.name = @"DataPackages";
              DataPackages_meta.modifier = Microsoft.Bond.Modifier.Optional;
              RequestRetryCount_meta.name = @"RequestRetryCount";
              RequestRetryCount_meta.modifier = Microsoft.Bond.Modifier.Optional;
              RequestRetryCount_meta.default_value.int_value = 0L;
          }
      }
  }
}
