namespace BondExample
{
    using System;
    using System.IO;
    using Microsoft.Applications.Telemetry.DataModels;
    using Microsoft.Bond;

    /// <summary>
    /// Writes one Record, with an ExceptionInfo and an extension inside, with each protocol and
    /// version, reads it back and prints what was read.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var record = new Record("example", "file_saved")
            {
                ResultCode = 404,
                ExceptionInfo = new ExceptionInfo { Type = "IOException", Message = "Disk full", FullInfo = "at Save()" }
            };
            record.Extension["path"] = "report.txt";

            Run(record, ProtocolType.COMPACT_PROTOCOL, 1);
            Run(record, ProtocolType.COMPACT_PROTOCOL, 2);
            Run(record, ProtocolType.SIMPLE_PROTOCOL, 1);
            Run(record, ProtocolType.SIMPLE_PROTOCOL, 2);
            Run(record, ProtocolType.MAFIA_PROTOCOL, 1);
        }

        private static void Run(Record record, ProtocolType protocol, ushort version)
        {
            var stream = new MemoryStream();
            record.Write(ProtocolHelper.CreateWriter(protocol, stream, version));

            // The simple protocol is untagged: the generated Read takes its fields in schema order,
            // and the strings left null (ResultDetail, ...) come back as "".
            stream.Position = 0;
            var back = new Record();
            back.Read(ProtocolHelper.CreateReader(protocol, stream, version));

            Console.WriteLine("{0} v{1}: {2} bytes; {3}/{4}, ResultCode {5}, path {6}, {7}: {8} ({9})",
                protocol, version, stream.Length, back.Type, back.EventType, back.ResultCode,
                back.Extension["path"], back.ExceptionInfo.Type, back.ExceptionInfo.Message, back.ExceptionInfo.FullInfo);
        }
    }
}
