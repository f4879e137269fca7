using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Applications.Telemetry;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.DataTags;
using Microsoft.Applications.Telemetry.Settings;
using Xunit;
using Record = Microsoft.Applications.Telemetry.DataModels.Record;

public class TraceListenerTests : CollectorTest
{
    /// <summary>
    /// What a library caller writes: a listener of its own over the base, with its settings.
    /// </summary>
    private class TestTraceListener : AriaTraceListenerBase
    {
        public TestTraceListener(TelemetryManagerSettingsBuilder builder)
            : base(builder, SourceLevels.Warning, "test_trace", splitTracesByLevel: true)
        {
        }
    }

    [Fact]
    public void TracesReachTheCollectorAsLogRecordsWithTheirTags()
    {
        var builder = new TelemetryManagerSettingsBuilder("Tests", TenantToken, new AuthenticationSettings("client-id", ClientKey))
        {
            CollectorUrl = Url,
            MaxBatchingWaitingThreshold = TimeSpan.FromMinutes(10),
            BaseBackoffForSendingRetries = TimeSpan.FromMilliseconds(10),
            WaitUntilNoRecordsTimeout = TimeSpan.FromSeconds(20),
        };
        var listener = new TestTraceListener(builder);
        Trace.Listeners.Add(listener);
        try
        {
            Trace.TraceWarning("{0} failed for {1}", Tag.WithException(new TimeoutException("too slow")), Tag.WithPII("someone@example.com", PIIKind.EmailAddress));
            Trace.TraceInformation("ignored {0}", Tag.WithExt("Ignored", "yes"));
            new TraceSource("TestsSource", SourceLevels.All) { Listeners = { listener } }.TraceData(TraceEventType.Error, 7, "data", Tag.WithExt("Region", "west"));
        }
        finally
        {
            Trace.Listeners.Remove(listener);
            listener.Dispose();
        }

        // Batches wait long, so only Dispose's flush sent them; the Information trace was filtered out.
        var records = ReceivedRecords(2).ToDictionary(r => r.EventType);
        Assert.Empty(Collector.Requests);
        Record warning = records["test_trace_Warning"];
        Assert.Equal("Log", warning.Type);
        Assert.Equal(RecordType.TraceLog, warning.RecordType);
        Assert.Equal("System.TimeoutException: too slow failed for {1}**PII**", warning.ResultDetail);
        Assert.Equal("too slow", warning.ExceptionInfo.Message);
        Assert.Equal("someone@example.com", warning.PIIExtensions["1"].RawContent);
        Assert.Equal(PIIKind.EmailAddress, warning.PIIExtensions["1"].Kind);
        Record data = records["test_trace_Error"];
        Assert.Equal("TestsSource", data.Extension["EventSource"]);
        Assert.Equal("7", data.Extension["EventId"]);
        Assert.Equal("west", data.Extension["Region"]);
    }
}
