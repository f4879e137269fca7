using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Applications.Telemetry;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.Metrics;
using Microsoft.Applications.Telemetry.Metrics.Core;
using Microsoft.Applications.Telemetry.Models;
using Stubs;
using Xunit;
using Record = Microsoft.Applications.Telemetry.DataModels.Record;

public class LogManagerTests : LogManagerTest
{
    private enum TestMetrics
    {
        Requests
    }

    [Fact]
    public void EveryLogCallReachesTheCollectorWithItsFields()
    {
        Initialize();
        LogManager.SetContext("Region", "west");
        ILogger logger = LogManager.GetLogger();
        var properties = new EventProperties("user_signed_in");
        properties.SetProperty("Email", "someone@example.com", PiiType.EmailAddress);

        logger.LogEvent(properties);
        logger.LogFailure("failure_signature", "failure detail");
        logger.LogTrace(TraceLevel.Warning, "trace message");
        logger.LogState("door", "open");
        logger.LogStateTransition("door", "closed", "door_closed", "closed by user", "building", "door_1");
        logger.LogAlert(2, "alert_signature", "alert category", "alert detail", "policy_1", "server", "server_1");
        logger.LogHealthState("service", HealthResult.Green);
        logger.LogBlobMetadata("blob_1", "dumps");
        logger.LogSampledMetric("cpu", 12.5);
        LogManager.UploadNow();

        var records = ReceivedRecords(9).ToLookup(r => r.Extension.ContainsKey("State.TransitionSignature") ? "transition" : r.Type).ToDictionary(g => g.Key, g => g.Single());
        Assert.Equal("user_signed_in", records["custom"].EventType);
        Assert.Equal("west", records["custom"].Extension["Region"]);
        Assert.Equal(PIIKind.EmailAddress, records["custom"].PIIExtensions["Email"].Kind);
        Assert.Equal("someone@example.com", records["custom"].PIIExtensions["Email"].RawContent);
        Assert.Equal("failure_signature", records["failure"].Extension["Failure.Signature"]);
        Assert.Equal("Warning", records["trace"].Extension["Trace.Level"]);
        Assert.Equal("door_closed", records["transition"].Extension["State.TransitionSignature"]);
        Assert.Equal("building", records["transition"].Extension["State.ObjectClass"]);
        Assert.Equal("alert category", records["alert"].Extension["Alert.Category"]);
        Assert.Equal("server", records["alert"].Extension["Alert.ObjectClass"]);
        Assert.Equal("policy_1", records["alert"].Extension["Alert.PolicyId"]);
        Assert.Equal("Green", records["healthstate"].Extension["HealthState.Value"]);
        Assert.Equal("dumps", records["blobmetadata"].Extension["BlobMetadata.Category"]);
        Assert.Equal("12.5", records["sampledmetric"].Extension["SampledMetric.Value"]);
        Assert.All(records.Values, r => Assert.Equal("Tests", r.Extension["EventInfo.Source"]));
    }

    [Fact]
    public void AnInvalidEventNameOrTenantTokenIsRefused()
    {
        Initialize();
        Assert.Throws<ArgumentException>(() => LogManager.GetLogger().LogEvent(new EventProperties("a")));
        Assert.Throws<ArgumentException>(() => LogManager.GetLogger("not-a-token"));
        Assert.NotNull(LogManager.GetLogger(TenantToken));
    }

    [Fact]
    public void AnOperationIsLoggedWithItsDurationAndResult()
    {
        Initialize();
        var operation = new Operation("load_data");
        operation.Begin();
        operation.End(ResultType.Failure);
        LogManager.UploadNow();

        Record record = ReceivedRecord("operation");
        Assert.Equal("load_data", record.Extension["Operation.Name"]);
        Assert.Equal("Failure", record.Extension["Operation.Result"]);
        Assert.True(long.Parse(record.Extension["Operation.Duration"]) >= 0);
    }

    [Fact]
    public void OperationsWithMetricsArriveAggregatedOnTheMetricCadence()
    {
        Initialize(TimeSpan.FromMilliseconds(300));
        for (int i = 0; i < 3; i++)
        {
            var operation = new Operation("load_data", enableMetrics: true);
            operation.Begin();
            operation.End(i == 0 ? ResultType.Failure : ResultType.Success);
        }

        Record record = ReceivedRecord("aggregatedmetricqos");
        Assert.Equal("load_data", record.Extension["AggregatedMetric.Name"]);
        Assert.Equal("3", record.Extension["AggregatedMetric.Count"]);
        Assert.Equal("1", record.Extension["FailedCount"]);
    }

    [Fact]
    public void OverlappingOperationsOfOneNameEachTimeTheirOwnSpan()
    {
        Initialize(TimeSpan.FromMinutes(1));
        var outer = new Operation("load_data", enableMetrics: true);
        var inner = new Operation("load_data", enableMetrics: true);
        outer.Begin();
        Thread.Sleep(200);
        inner.Begin();
        inner.End();
        outer.End();

        Assert.Same(outer.OperationMetric, inner.OperationMetric);
        Assert.True(outer.OperationMetric.MaxDuration >= 200, "max " + outer.OperationMetric.MaxDuration);
        Assert.True(outer.OperationMetric.MinDuration < 200, "min " + outer.OperationMetric.MinDuration);
    }

    [Fact]
    public void SampledAndAggregatedMetricsArriveOnEachTick()
    {
        Initialize(TimeSpan.FromMilliseconds(300));
        var sampled = new SampledMetric("queue_length", initialValue: 3);
        var aggregated = new AggregatedMetric("latency");
        aggregated.PushMetric(10);
        aggregated.PushMetric(30);

        Assert.Equal("3", ReceivedRecord("sampledmetric").Extension["SampledMetric.Value"]);
        Record record = ReceivedRecord("aggregatedmetric");
        Assert.Equal("2", record.Extension["AggregatedMetric.Count"]);
        Assert.Equal("30", record.Extension["AggregatedMetric.Aggregates.Maximum"]);

        sampled.PushMetric(4);
        Assert.Equal("4", ReceivedRecord("sampledmetric").Extension["SampledMetric.Value"]);
        sampled.Dispose();
        aggregated.Dispose();
    }

    [Fact]
    public void MetricsAggregatorsEmitOnTheirInterval()
    {
        Initialize(TimeSpan.FromMinutes(1));
        var own = new MetricsAggregatorBuilder(TimeSpan.FromMilliseconds(300), MetricOptions.Default());
        own.AddAggregatedMetricEmitter((allMetrics, optionsDb) => new AriaAggregatedMetricEmitter(), 1);
        own.RegisterEnumBasedMetrics<TestMetrics>("Own");
        var ownAggregator = own.Build<TestMetrics>();
        own.Start();
        ownAggregator.PushMetric(TestMetrics.Requests, 5);
        ownAggregator.PushMetric(TestMetrics.Requests, 7);

        LogManager.ConfigureMetricsAggregators(TimeSpan.FromMilliseconds(300));
        var configured = LogManager.MetricsAggregatorBuilder;
        configured.RegisterEnumBasedMetrics<TestMetrics>("Configured");
        var configuredAggregator = configured.Build<TestMetrics>();
        configured.Start();
        configuredAggregator.PushMetric(TestMetrics.Requests);

        Record record = ReceivedRecord(r => r.Extension.Contains(new KeyValuePair<string, string>("AggregatedMetric.Name", "Own_Requests")), "Own_Requests");
        own.Stop();
        Assert.Equal("2", record.Extension["AggregatedMetric.Count"]);
        Assert.Equal("12", record.Extension["AggregatedMetric.Aggregates.Sum"]);
        record = ReceivedRecord(r => r.Extension.Contains(new KeyValuePair<string, string>("AggregatedMetric.Name", "Configured_Requests")), "Configured_Requests");
        Assert.Equal("1", record.Extension["AggregatedMetric.Count"]);
    }

    [Fact]
    public void StoppingAnAggregatorEmitsItsLastInterval()
    {
        Initialize();
        var builder = new MetricsAggregatorBuilder(TimeSpan.FromHours(1), MetricOptions.Default());
        builder.AddAggregatedMetricEmitter((allMetrics, optionsDb) => new AriaAggregatedMetricEmitter(), 1);
        builder.RegisterEnumBasedMetrics<TestMetrics>("Last");
        var aggregator = builder.Build<TestMetrics>();
        builder.Start();
        aggregator.PushMetric(TestMetrics.Requests, 3);
        builder.Stop();
        LogManager.UploadNow();

        Record record = ReceivedRecord("aggregatedmetric");
        Assert.Equal("Last_Requests", record.Extension["AggregatedMetric.Name"]);
        Assert.Equal("3", record.Extension["AggregatedMetric.Aggregates.Sum"]);
    }

    [Fact]
    public void UploadNowAndFlushAndTearDownSendEverythingBeforeAndNothingAfter()
    {
        Initialize();
        ILogger logger = LogManager.GetLogger();
        logger.LogEvent(new EventProperties("before_upload"));
        LogManager.UploadNow();
        Assert.Equal("before_upload", ReceivedRecords(1).Single().EventType);

        logger.LogEvent(new EventProperties("before_teardown"));
        LogManager.FlushAndTearDown();
        Assert.Equal("before_teardown", ReceivedRecords(1).Single().EventType);

        logger.LogEvent(new EventProperties("after_teardown"));
        LogManager.UploadNow();
        LogManager.GetLogger("0123456789abcdef0123456789abcdef-01234567-89ab-cdef-0123-456789abcdef-0002").LogEvent(new EventProperties("after_teardown"));
        Collector.Received late;
        Assert.False(Collector.Requests.TryTake(out late, TimeSpan.FromMilliseconds(500)));
    }
}
