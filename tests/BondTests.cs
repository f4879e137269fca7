namespace Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Microsoft.Applications.Telemetry.DataModels;
    using Microsoft.Bond;
    using Xunit;
    using Record = Microsoft.Applications.Telemetry.DataModels.Record;

    public class BondTests
    {
        const ProtocolType Compact = ProtocolType.COMPACT_PROTOCOL;
        const ProtocolType Simple = ProtocolType.SIMPLE_PROTOCOL;
        const ProtocolType Mafia = ProtocolType.MAFIA_PROTOCOL;

        /// <summary>
        /// A record with nested structs, maps, lists and nullables. Every string is set, since the
        /// untagged simple protocol reads null back as "".
        /// </summary>
        static Record Sample()
        {
            var record = new Record("Tests", "sample_event")
            {
                ResultCode = -7, ResultDetail = "Grüße, €", ResultValue = "ok", InitiatingUser = "alice",
                InitiatingUserEndpoint = "ep", SampleRate = "1", InitiatingUiVersion = "2.0",
                InitiatingUserEndpointType = "desktop", SampleTimestamp = long.MinValue,
                ExceptionInfo = new ExceptionInfo { Type = "IOException", Message = "disk full", FullInfo = "at Main" },
                InitiatingUserComposite = new User("alice") { Prefix = "p", UiVersion = "1", Endpoint = "e", EndpointType = "t", Email = "a@b.c" },
            };
            record.Context.Add("c");
            record.Extension["key"] = "value";
            record.ExtensionDouble["ratio"] = 0.5;
            record.SamplingData["s"] = new List<long> { 1, -300 };
            record.PIIExtensions = new Dictionary<string, PII>();
            record.PIIExtensions["mail"] = new PII { Kind = PIIKind.EmailAddress, ScrubType = PIIScrubber.O365, RawContent = "a@b.c" };
            return record;
        }

        static void AssertSame(Record expected, Record actual)
        {
            Assert.True(expected.MemberwiseCompare(actual));
            Assert.Equal("Grüße, €", actual.ResultDetail);
            Assert.Equal("disk full", actual.ExceptionInfo.Message);
            Assert.Equal("a@b.c", actual.InitiatingUserComposite.Email);
            Assert.Equal(PIIKind.EmailAddress, actual.PIIExtensions["mail"].Kind);
            Assert.Equal(new long[] { 1, -300 }, actual.SamplingData["s"]);
        }

        [Theory]
        [InlineData(Compact, 1, false)]
        [InlineData(Compact, 2, false)]
        [InlineData(Simple, 1, false)]
        [InlineData(Simple, 2, false)]
        [InlineData(Simple, 1, true)]
        [InlineData(Simple, 2, true)]
        [InlineData(Mafia, 1, false)]
        public void RecordRoundTrips(ProtocolType protocol, ushort version, bool throughSchema)
        {
            var sample = Sample();
            var stream = new MemStream();
            sample.Write(ProtocolHelper.CreateWriter(protocol, stream, version));

            stream.Position = 0;
            var back = new Record();
            var reader = ProtocolHelper.CreateReader(protocol, stream, version);
            if (throughSchema)
            {
                back.Read(reader, Record.GetRuntimeSchema());
            }
            else
            {
                back.Read(reader);
            }

            Assert.Equal(stream.Length, stream.Position);
            AssertSame(sample, back);
        }

        [Fact]
        public void UntaggedRequestReadsThroughItsRuntimeSchema()
        {
            var request = new ClientToCollectorRequest { RequestRetryCount = 3 };
            request.DataPackages.Add(new DataPackage("Tests", new[] { Sample() }) { Type = "t", Version = "v" });
            var stream = new MemStream();
            request.Write(ProtocolHelper.CreateWriter(Simple, stream, 2));

            stream.Position = 0;
            var back = new ClientToCollectorRequest();
            back.Read(ProtocolHelper.CreateReader(Simple, stream, 2), ClientToCollectorRequest.GetRuntimeSchema());
            Assert.Equal(3, back.RequestRetryCount);
            AssertSame(request.DataPackages[0].Records[0], back.DataPackages.Single().Records.Single());
        }

        [Theory]
        [InlineData(Compact, 1)]
        [InlineData(Compact, 2)]
        [InlineData(Simple, 1)]
        [InlineData(Simple, 2)]
        [InlineData(Mafia, 1)]
        public void MarshaledRecordUnmarshals(ProtocolType protocol, ushort version)
        {
            var sample = Sample();
            var stream = new MemoryStream();
            sample.Marshal(ProtocolHelper.CreateWriter(protocol, stream, version));
            var bytes = stream.ToArray();
            Assert.Equal(new[] { (byte)protocol, (byte)((int)protocol >> 8), (byte)version, (byte)0 }, bytes.Take(4));

            var plain = new Record();
            plain.Unmarshal(new MemoryStream(bytes));
            var withSchema = new Record();
            withSchema.Unmarshal(new MemoryStream(bytes), Record.GetRuntimeSchema());

            AssertSame(sample, plain);
            AssertSame(sample, withSchema);
        }

        [Theory]
        [InlineData(Compact, 2)]
        [InlineData(Simple, 2)]
        public void ReaderSkipsAWholeRecord(ProtocolType protocol, ushort version)
        {
            var stream = new MemStream();
            Sample().Write(ProtocolHelper.CreateWriter(protocol, stream, version));

            stream.Position = 0;
            var reader = ProtocolHelper.CreateReader(ProtocolHelper.CreateReader(protocol, stream, version), Record.GetRuntimeSchema());
            reader.Skip(BondDataType.BT_STRUCT);

            Assert.Equal(stream.Length, stream.Position);
        }

        /// <summary>
        /// Record { 7: int32 -1; 13: map&lt;string, string&gt; {"a": "b"}; 29: nullable&lt;ExceptionInfo&gt; { 1: string "E" } },
        /// marshaled.
        /// </summary>
        [Theory]
        [InlineData(1, "43 42 01 00 D0 07 01 CD 0D 09 09 01 01 61 01 62 CB 1D 0A 01 29 01 45 00 00")]
        [InlineData(2, "43 42 02 00 15 D0 07 01 CD 0D 09 09 01 01 61 01 62 CB 1D 4A 04 29 01 45 00 00")]
        public void CompactBytesFollowTheWireFormat(ushort version, string expected)
        {
            var record = new Record { ResultCode = -1, Extension = { ["a"] = "b" }, ExceptionInfo = new ExceptionInfo { Type = "E" } };
            var stream = new MemoryStream();
            record.Marshal(new CompactBinaryProtocolWriter(stream, version));

            Assert.Equal(expected, BitConverter.ToString(stream.ToArray()).Replace('-', ' '));
        }

        [Fact]
        public void CompactWriterWritesAtThePositionAndPassesStreamErrors()
        {
            var info = new ExceptionInfo { Type = "E" };
            var stream = new MemoryStream();
            stream.Position = 32;
            info.Write(new CompactBinaryProtocolWriter(stream));
            Assert.Equal(new byte[] { 0x29, 0x01, 0x45, 0x00 }, stream.ToArray().Skip(32));

            Assert.Throws<NotSupportedException>(() => info.Write(new CompactBinaryProtocolWriter(new MemoryStream(new byte[2]))));
        }

        [Fact]
        public void MismatchedFieldTypeThrows()
        {
            // ExceptionInfo field 1 (Type, a string) as int32 1.
            var payload = new MemoryStream(new byte[] { 0x30, 0x02, 0x00 });

            Assert.Throws<ProtocolException>(() => new ExceptionInfo().Read(new CompactBinaryProtocolReader(payload)));
        }

        [Fact]
        public void ReaderCloneRereadsFromItsPosition()
        {
            var stream = new MemStream();
            new ExceptionInfo { Type = "first" }.Write(new CompactBinaryProtocolWriter(stream));
            new ExceptionInfo { Type = "second" }.Write(new CompactBinaryProtocolWriter(stream));
            stream.Position = 0;

            var reader = new CompactBinaryProtocolReader(stream);
            new ExceptionInfo().Read(reader);
            var fromClone = new ExceptionInfo();
            fromClone.Read(reader.Clone());
            var fromReader = new ExceptionInfo();
            fromReader.Read(reader);

            Assert.Equal("second", fromClone.Type);
            Assert.Equal("second", fromReader.Type);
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
    }
}
