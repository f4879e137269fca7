using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Applications.Telemetry;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.Events;
using Microsoft.Applications.Telemetry.External;
using Microsoft.Applications.Telemetry.Settings;
using Stubs;
using Xunit;
using Record = Microsoft.Applications.Telemetry.DataModels.Record;

public class TelemetryManagerTests : CollectorTest
{
    [Fact]
    public void SentRecordsArriveDecodedWithTheSendersHeaders()
    {
        using (var manager = new TelemetryManager(Settings()))
        {
            manager.SendRecords(new[] { NewRecord("first", "1"), NewRecord("second", "2") });
            manager.WaitUntilAllRecordsAreSent();

            Collector.Received received;
            Assert.True(Collector.Requests.TryTake(out received, TimeSpan.FromSeconds(5)));
            Assert.Equal("client-id", received.Headers["Client-Id"]);
            Assert.Equal(TenantToken, received.Headers["x-apikey"]);
            Assert.Equal("application/bond-compact-binary", received.Headers["Content-Type"]);
            Assert.Equal("Tests", received.Request.DataPackages.Single().Source);
            var records = received.Request.DataPackages.Single().Records;
            Assert.Equal(new[] { "1", "2" }, records.Select(r => r.Extension.Values.Single()));
            Assert.All(records, r => Assert.Equal("test_event", r.EventType));
        }
    }

    [Fact]
    public void AFailedSendIsRetriedUntilTheCollectorTakesIt()
    {
        Collector.FailuresBeforeSuccess = 1;
        using (var manager = new TelemetryManager(Settings()))
        {
            var retrying = new List<PackageSendRetryingArgs>();
            var sent = new List<PackageSentArgs>();
            manager.GetTelemetryManagerEvents().PackageSendRetrying += (s, e) => retrying.Add(e);
            manager.GetTelemetryManagerEvents().PackageSent += (s, e) => sent.Add(e);

            manager.SendRecord(NewRecord("k", "v"));
            manager.WaitUntilAllRecordsAreSent();

            Collector.Received received;
            Assert.True(Collector.Requests.TryTake(out received, TimeSpan.FromSeconds(5)));
            Assert.Equal(1, received.Request.RequestRetryCount);
            Assert.Single(retrying);
            Assert.Equal(1, sent.Single().NumberOfRetries);
        }
    }

    [Fact]
    public void ACollectorThatAlwaysFailsEndsInPackageSendFailedAfterMaxRetries()
    {
        Collector.FailuresBeforeSuccess = int.MaxValue;
        var failed = new List<PackageSendFailedArgs>();
        using (var manager = new TelemetryManager(Settings(maxRetries: 2)))
        {
            manager.GetTelemetryManagerEvents().PackageSendFailed += (s, e) => failed.Add(e);
            manager.SendRecord(NewRecord("k", "v"));
            manager.WaitUntilAllRecordsAreSent();
        }

        Assert.Equal(3, failed.Single().Exception.InnerExceptions.Count);
        Assert.Equal(0, Collector.Requests.Count);
    }

    [Fact]
    public void AnInvalidRecordIsRefused()
    {
        using (var manager = new TelemetryManager(Settings()))
        {
            Assert.Throws<ArgumentException>(() => manager.SendRecord(new Record("custom", "a")));
        }
    }

    [Fact]
    public void ARecordTooBigIsDropped()
    {
        var dropped = new List<PackageDroppedArgs>();
        using (var manager = new TelemetryManager(Settings(dataPackageSizeLimitBytes: 20000)))
        {
            manager.GetTelemetryManagerEvents().PackageDropped += (s, e) => dropped.Add(e);
            manager.SendRecord(NewRecord("big", new string('x', 20000)));
            manager.WaitUntilAllRecordsAreSent();
        }

        Assert.Equal(PackageDroppedArgs.Reason.SingleRecordTooBig, dropped.Single().DroppingReason);
        Assert.Equal(0, Collector.Requests.Count);
    }

    [Fact]
    public void DisposeFlushesWhatWasSent()
    {
        using (var manager = new TelemetryManager(Settings()))
        {
            manager.SendRecord(NewRecord("k", "flushed"));
        }

        Assert.Equal("flushed", ReceivedRecords(1).Single().Extension["k"]);
    }

    [Fact]
    public void RecordsParkedByARunningFlushGoOnWhenInputStops()
    {
        var toBatcher = new SynchronizedWaitingQueue<RecordWithMetadata>(int.MaxValue, 10);
        var inbound = new InboundQueueManager(toBatcher, new TokenPool(10));
        inbound.RedirectTrafficToNewSecondaryQueueAndWaitUntilItBecomesFirstAsync().Wait();
        var next = inbound.RedirectTrafficToNewSecondaryQueueAndWaitUntilItBecomesFirstAsync();
        inbound.AddRecordsToProperQueueIfEnoughTokens(new List<RecordWithMetadata> { new RecordWithMetadata(NewRecord("k", "parked")) });

        inbound.StopAcceptingRecords();
        inbound.GetRidOfFirstSecondaryQueue();

        Assert.True(next.Wait(5000), "the next flush was not released");
        Assert.Equal("parked", toBatcher.DequeueSafe(10).Single().Record.Extension["k"]);
    }

    [Fact]
    public void ARecordSentWithItsOwnTokenCarriesItAndABadTokenIsRefused()
    {
        const string otherToken = "fedcba9876543210fedcba9876543210-01234567-89ab-cdef-0123-456789abcdef-0002";
        using (var manager = new TelemetryManager(Settings()))
        {
            Assert.Throws<ArgumentException>(() => manager.SendRecordWithToken(NewRecord("k", "v"), "not-a-token"));
            manager.SendRecordWithToken(NewRecord("k", "v"), otherToken);
            manager.WaitUntilAllRecordsAreSent();
        }

        Collector.Received received;
        Assert.True(Collector.Requests.TryTake(out received, TimeSpan.FromSeconds(5)));
        Assert.Equal(otherToken, received.Headers["x-apikey"]);
    }

    [Fact]
    public void RecordsBeyondTheMemoryLimitAreDropped()
    {
        var dropped = new List<PackageDroppedArgs>();
        using (var manager = new TelemetryManager(Settings(recordsKeptInMemoryLimit: 1)))
        {
            manager.GetTelemetryManagerEvents().PackageDropped += (s, e) => dropped.Add(e);
            manager.SendRecords(new[] { NewRecord("k", "kept"), NewRecord("k", "dropped") });
        }

        Assert.Equal(PackageDroppedArgs.Reason.MemoryLimitAchieved, dropped.Single().DroppingReason);
        Assert.Equal("dropped", dropped.Single().Records.Single().Extension["k"]);
        Assert.Equal("kept", ReceivedRecords(1).Single().Extension["k"]);
    }

    [Fact]
    public void SettingsRefuseValuesOutsideTheirRules()
    {
        var authentication = new AuthenticationSettings("client-id", ClientKey);
        var identifiers = new Dictionary<string, string> { { "Host", "tests" } };
        Assert.Throws<ArgumentException>(() => new TelemetryManagerSettings("Tests", authentication, Url, identifiers, tenantToken: "0123"));
        Assert.Throws<ArgumentException>(() => new TelemetryManagerSettings("Tests!", authentication, Url, identifiers));
        Assert.Throws<ArgumentOutOfRangeException>(() => new TelemetryManagerSettings("Tests", authentication, Url, identifiers, parallelSenderTasksNum: 11));
        Assert.Throws<InvalidOperationException>(() => new TelemetryManagerSettings("Tests", authentication, Url, identifiers,
            baseBackoffForSendingRetries: TimeSpan.FromSeconds(5), maxBackoffForSendingRetries: TimeSpan.FromSeconds(4)));
        Assert.Throws<InvalidOperationException>(() => new LogConfiguration { MetricCadence = TimeSpan.FromSeconds(30) });
    }
}
