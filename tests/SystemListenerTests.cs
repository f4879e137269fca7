using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Applications.Telemetry;
using Microsoft.Applications.Telemetry.Models;
using Xunit;
using Record = Microsoft.Applications.Telemetry.DataModels.Record;

public class SystemListenerTests : LogManagerTest
{
    [Fact]
    public void AnExceptionUnhandledOnAnotherThreadIsSentAsAFailureBeforeTheProcessEnds()
    {
        // The test assembly may run from a shadow copy; the child sits next to the original.
        string tests = new Uri(typeof(SystemListenerTests).Assembly.CodeBase).LocalPath;
        string child = Path.Combine(Path.GetDirectoryName(tests), "CrashChild.exe");
        var start = new ProcessStartInfo("mono", "\"" + child + "\" " + Url + " " + ClientKey + " " + TenantToken)
        {
            UseShellExecute = false,
            RedirectStandardError = true,
        };
        using (Process process = Process.Start(start))
        {
            Task<string> error = process.StandardError.ReadToEndAsync();
            bool ended = process.WaitForExit(20000);
            if (!ended)
            {
                process.Kill();
            }

            Assert.True(ended, "the child did not end");
            Assert.True(process.ExitCode != 0, "the child ended normally: " + error.Result);
            Assert.Contains("crashed on purpose", error.Result);
        }

        Record record = ReceivedRecord("failure");
        Assert.Equal("System.InvalidOperationException_CrashChild_" + new InvalidOperationException().HResult, record.Extension["Failure.Signature"]);
        Assert.Equal("crashed on purpose", record.Extension["Failure.Detail"]);
        Assert.Equal("Unhandled Exceptions", record.Extension["Failure.Category"]);
        Assert.Equal("unhandledexceptionfailure", record.EventType);
        Assert.Contains("CrashChild", record.Extension["StackTrace"]);
    }

    [Fact]
    public void ErrorEntriesOfAMonitoredEventLogSourceAreSentAsFailures()
    {
        // Mono's local event log: one folder per log and source, watched for new entry files.
        string store = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + store);
        try
        {
            EventLog.CreateEventSource("TestsSource", "TestsLog");
            // Entries are logged from the watcher's thread, so short batching sends them.
            Initialize(TimeSpan.FromMinutes(1));
            var listener = new SystemListener();
            listener.MonitorEventLog("MissingSource");
            listener.MonitorEventLog("TestsSource");
            EventLog.WriteEntry("TestsSource", "just information", EventLogEntryType.Information, 7);
            EventLog.WriteEntry("TestsSource", "disk on fire", EventLogEntryType.Error, 42);

            Record setup = ReceivedRecord("failure");
            Assert.Equal("Event log monitoring setup failure", setup.Extension["Failure.Signature"]);
            Assert.Contains("(MissingSource)", setup.Extension["Failure.Detail"]);
            Record entry = ReceivedRecord("failure");
            Assert.Equal("Error_TestsSource_42", entry.Extension["Failure.Signature"]);
            Assert.Equal("disk on fire", entry.Extension["Failure.Detail"]);
            Assert.Equal("Event Log Errors", entry.Extension["Failure.Category"]);
            Assert.Equal("TestsSource", entry.Extension["Source"]);

            // Once the manager is disposed, logging an entry throws; the listener still disposes.
            StaticTelemetryManager.FlushAndDispose(BehaviorAfterDispose.ThrowExceptionsAfterDispose);
            EventLog.WriteEntry("TestsSource", "after dispose", EventLogEntryType.Error, 43);
            Thread.Sleep(1000);
            Assert.True(Task.Run(() => listener.Dispose()).Wait(5000), "the listener did not dispose");
        }
        finally
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            Directory.Delete(store, true);
        }
    }

    [Fact]
    public void MonitoredPerformanceCountersAreSentAsSampledMetricsOnTheCadence()
    {
        Initialize(TimeSpan.FromMinutes(1));
        const string counter = @"\Processor(_Total)\% Processor Time";
        using (var listener = new SystemListener())
        {
            listener.MonitorPerfCounters(new List<string> { counter });
            listener.PerfCounterScheduler.RelaxCadenceLimitsForTest();
            listener.MonitorPerfCounters(new List<string> { counter }, TimeSpan.FromMilliseconds(200));

            for (int i = 0; i < 2; i++)
            {
                Record record = ReceivedRecord("sampledmetric");
                Assert.Equal(counter, record.Extension["SampledMetric.Name"]);
                Assert.True(double.Parse(record.Extension["SampledMetric.Value"]) >= 0);
                Assert.Equal("performancecounter", record.EventType);
            }
        }
    }
}
