namespace Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using Microsoft.Bond;
    using Xunit;

    public class BondTests
    {
        const ProtocolType Compact = ProtocolType.COMPACT_PROTOCOL;
        const ProtocolType Simple = ProtocolType.SIMPLE_PROTOCOL;
        const ProtocolType Mafia = ProtocolType.MAFIA_PROTOCOL;

        static TypeDef T(BondDataType id, ushort structDef = 0, TypeDef element = null, TypeDef key = null)
        {
            return new TypeDef { id = id, struct_def = structDef, element = element, key = key };
        }

        static StructDef S(string name, params TypeDef[] types)
        {
            var s = new StructDef();
            s.metadata.name = name;
            for (int i = 0; i < types.Length; ++i)
            {
                s.fields.Add(new FieldDef { id = (ushort)i, type = types[i] });
            }
            return s;
        }

        /// <summary>
        /// The schema of SchemaDef itself (fields numbered from 0 in declaration order), which also
        /// serves as the sample struct: nested structs, lists of structs, optional TypeDefs.
        /// </summary>
        static SchemaDef MetaSchema()
        {
            var schema = new SchemaDef { root = T(BondDataType.BT_STRUCT, 0) };
            schema.structs.Add(S("SchemaDef", T(BondDataType.BT_LIST, element: T(BondDataType.BT_STRUCT, 1)), T(BondDataType.BT_STRUCT, 3)));
            schema.structs.Add(S("StructDef", T(BondDataType.BT_STRUCT, 5), T(BondDataType.BT_LIST, element: T(BondDataType.BT_STRUCT, 2))));
            schema.structs.Add(S("FieldDef", T(BondDataType.BT_INT32), T(BondDataType.BT_STRUCT, 5), T(BondDataType.BT_STRUCT, 3)));
            schema.structs.Add(S("TypeDef", T(BondDataType.BT_INT32), T(BondDataType.BT_INT32),
                T(BondDataType.BT_LIST, element: T(BondDataType.BT_STRUCT, 3)), T(BondDataType.BT_LIST, element: T(BondDataType.BT_STRUCT, 3))));
            schema.structs.Add(S("Variant", T(BondDataType.BT_INT32), T(BondDataType.BT_INT64)));
            schema.structs.Add(S("Metadata", T(BondDataType.BT_STRING), T(BondDataType.BT_STRING), T(BondDataType.BT_INT32), T(BondDataType.BT_STRUCT, 4)));
            return schema;
        }

        static SchemaDef Sample()
        {
            var sample = MetaSchema();
            var metadata = sample.structs[5].fields[0].metadata;
            metadata.qualified_name = "Grüße, €";
            metadata.default_value.int_value = long.MinValue;
            metadata.default_value.nothing = true;
            sample.structs[0].metadata.default_value.int_value = 300;
            return sample;
        }

        /// <summary>
        /// Compact v1 bytes, which hold every field, so equal bytes mean equal schemas.
        /// </summary>
        static byte[] Bytes(SchemaDef schema)
        {
            var stream = new MemoryStream();
            schema.Write(new CompactBinaryProtocolWriter(stream));
            return stream.ToArray();
        }

        [Theory]
        [InlineData(Compact, 1)]
        [InlineData(Compact, 2)]
        [InlineData(Simple, 1)]
        [InlineData(Simple, 2)]
        [InlineData(Mafia, 1)]
        public void StructRoundTrips(ProtocolType protocol, ushort version)
        {
            var stream = new MemStream();
            Sample().Write(ProtocolHelper.CreateWriter(protocol, stream, version));

            stream.Position = 0;
            var back = new SchemaDef();
            back.Read(ProtocolHelper.CreateReader(protocol, stream, version));

            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal("Grüße, €", back.structs[5].fields[0].metadata.qualified_name);
            Assert.Equal(Bytes(Sample()), Bytes(back));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void UntaggedStructReadsThroughItsSchema(ushort version)
        {
            var stream = new MemoryStream();
            Sample().Write(new SimpleProtocolWriter(stream, version));

            stream.Position = 0;
            var back = new SchemaDef();
            back.Read(ProtocolHelper.CreateReader(new SimpleProtocolReader(stream, version), MetaSchema()));

            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(Bytes(Sample()), Bytes(back));
        }

        [Theory]
        [InlineData(Compact, 1)]
        [InlineData(Compact, 2)]
        [InlineData(Simple, 2)]
        [InlineData(Mafia, 1)]
        public void MarshaledStructUnmarshals(ProtocolType protocol, ushort version)
        {
            var stream = new MemoryStream();
            Marshaler.Marshal(Sample(), ProtocolHelper.CreateWriter(protocol, stream, version));
            var bytes = stream.ToArray();
            Assert.Equal(new[] { (byte)protocol, (byte)((int)protocol >> 8), (byte)version, (byte)0 }, bytes.Take(4));

            var plain = new SchemaDef();
            Marshaler.Unmarshal(new MemoryStream(bytes), plain);
            var withSchema = new SchemaDef();
            Marshaler.Unmarshal(new MemoryStream(bytes), MetaSchema(), withSchema);

            Assert.Equal(Bytes(Sample()), Bytes(plain));
            Assert.Equal(Bytes(Sample()), Bytes(withSchema));
        }

        /// <summary>
        /// struct { 1: string "hi"; 20: int32 -1; 300: int64 150; 2: list&lt;int32&gt; [1, 2];
        /// 3: map&lt;string, double&gt; {"a": 0.5}; 4: struct { 1: int32 5 } }
        /// </summary>
        static void WriteSmallStruct(IProtocolWriter writer)
        {
            writer.WriteStructBegin(null, false, true);
            writer.WriteFieldBegin(BondDataType.BT_STRING, 1, null);
            writer.WriteString("hi");
            writer.WriteFieldBegin(BondDataType.BT_INT32, 20, null);
            writer.WriteInt32(-1);
            writer.WriteFieldBegin(BondDataType.BT_INT64, 300, null);
            writer.WriteInt64(150);
            writer.WriteFieldBegin(BondDataType.BT_LIST, 2, null);
            writer.WriteContainerBegin(2, BondDataType.BT_INT32);
            writer.WriteInt32(1);
            writer.WriteInt32(2);
            writer.WriteFieldBegin(BondDataType.BT_MAP, 3, null);
            writer.WriteContainerBegin(1, BondDataType.BT_STRING, BondDataType.BT_DOUBLE);
            writer.WriteString("a");
            writer.WriteDouble(0.5);
            writer.WriteFieldBegin(BondDataType.BT_STRUCT, 4, null);
            writer.WriteStructBegin(null, false, true);
            writer.WriteFieldBegin(BondDataType.BT_INT32, 1, null);
            writer.WriteInt32(5);
            writer.WriteStructEnd(false);
            writer.WriteStructEnd(false);
        }

        static void WriteTopLevel(IProtocolWriter writer, Action<IProtocolWriter> write)
        {
            var pass0 = writer.GetPass0Writer();
            if (pass0 != null)
            {
                write(pass0);
                write(writer);
                writer.EndDoublePass();
            }
            else
            {
                write(writer);
            }
        }

        [Theory]
        [InlineData(1, "29 02 68 69 D0 14 01 F1 2C 01 AC 02 4B 10 02 02 04 6D 09 08 01 01 61 00 00 00 00 00 00 E0 3F 8A 30 0A 00 00")]
        [InlineData(2, "24 29 02 68 69 D0 14 01 F1 2C 01 AC 02 4B 70 02 04 6D 09 08 01 01 61 00 00 00 00 00 00 E0 3F 8A 03 30 0A 00 00")]
        public void CompactBytesFollowTheWireFormat(ushort version, string expected)
        {
            var stream = new MemoryStream();
            WriteTopLevel(new CompactBinaryProtocolWriter(stream, version), WriteSmallStruct);
            Assert.Equal(expected, BitConverter.ToString(stream.ToArray()).Replace('-', ' '));

            stream.Position = 0;
            new CompactBinaryProtocolReader(stream, version).Skip(BondDataType.BT_STRUCT);
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void SchemaReaderWalksUntaggedContainersAndStructs()
        {
            var schema = new SchemaDef { root = T(BondDataType.BT_STRUCT, 0) };
            schema.structs.Add(S("Small", T(BondDataType.BT_STRING), T(BondDataType.BT_INT32), T(BondDataType.BT_INT64),
                T(BondDataType.BT_LIST, element: T(BondDataType.BT_INT32)),
                T(BondDataType.BT_MAP, element: T(BondDataType.BT_DOUBLE), key: T(BondDataType.BT_STRING)),
                T(BondDataType.BT_STRUCT, 1)));
            schema.structs.Add(S("Inner", T(BondDataType.BT_INT32)));

            var stream = new MemoryStream();
            WriteSmallStruct(new SimpleProtocolWriter(stream));
            stream.Position = 0;
            ProtocolHelper.CreateReader(new SimpleProtocolReader(stream), schema).Skip(BondDataType.BT_STRUCT);

            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void CompactWriterWritesAtThePositionUnflushedAndPassesStreamErrors()
        {
            var stream = new MemoryStream();
            stream.Position = 32;
            Sample().Write(new CompactBinaryProtocolWriter(stream));
            Assert.Equal(Bytes(Sample()), stream.ToArray().Skip(32));

            Assert.Throws<NotSupportedException>(() => Sample().Write(new CompactBinaryProtocolWriter(new MemoryStream(new byte[8]))));
        }

        [Fact]
        public void ReaderCloneRereadsFromItsPosition()
        {
            var stream = new MemStream();
            var writer = new CompactBinaryProtocolWriter(stream);
            writer.WriteString("one");
            writer.WriteString("two");
            stream.Position = 0;

            var reader = new CompactBinaryProtocolReader(stream);
            reader.ReadString();
            var clone = reader.Clone();

            Assert.Equal("two", clone.ReadString());
            Assert.Equal("two", reader.ReadString());
        }

        [Fact]
        public void MemStreamWritesReadsSeeksAndBecomesReadOnly()
        {
            var stream = new MemStream(2);
            stream.Seek(0, SeekOrigin.End);
            stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
            Assert.Equal(5, stream.Length);

            stream.Position = 3;
            var buffer = new byte[4];
            Assert.Equal(2, stream.Read(buffer, 0, 4));
            Assert.Equal(new byte[] { 2, 3, 0, 0 }, buffer);
            Assert.Equal(-1, stream.ReadByte());

            stream.SetReadOnly();
            stream.Seek(-3, SeekOrigin.Current);
            Assert.Equal(1, stream.ReadByte());
            Assert.False(stream.CanWrite);
            Assert.Throws<NotSupportedException>(() => stream.WriteByte(0));
            Assert.Throws<NotSupportedException>(() => new CompactBinaryProtocolWriter(stream).WriteInt32(1));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClonedStreamIsAnIndependentCopy(bool memStream)
        {
            var bytes = new byte[] { 1, 2, 3 };
            Stream stream = memStream ? (Stream)new MemStream(bytes) : new MemoryStream(bytes);
            stream.Position = 1;

            var clone = ProtocolHelper.CloneStream(stream);
            Assert.Equal(1, clone.Position);
            Assert.Equal(3, clone.Length);
            clone.WriteByte(9);

            Assert.Equal(1, stream.Position);
            Assert.Equal(2, stream.ReadByte());
        }

        [Fact]
        public void FactoriesRejectUnknownProtocolsAndUnsupportedVersions()
        {
            var stream = new MemoryStream();
            var unknown = (ProtocolType)0x1234;

            Assert.Throws<BondException>(() => ProtocolHelper.CreateReader(unknown, stream));
            Assert.Throws<BondException>(() => ProtocolHelper.CreateWriter(unknown, stream));
            Assert.Throws<ArgumentException>(() => ProtocolHelper.CreateReader(Mafia, stream, 2));
            Assert.Throws<ArgumentException>(() => ProtocolHelper.CreateWriter(Mafia, stream, 2));
        }

        [Fact]
        public void MismatchedFieldTypeThrows()
        {
            // SchemaDef field 0 as a list of one string, where a list of structs is expected.
            var payload = new MemoryStream(new byte[] { 0x0B, 0x09, 0x01, 0x00, 0x00 });

            Assert.Throws<ProtocolException>(() => new SchemaDef().Read(new CompactBinaryProtocolReader(payload)));
        }
    }
}
