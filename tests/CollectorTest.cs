using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.Applications.Telemetry;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.Settings;
using Stubs;
using Xunit;
using Record = Microsoft.Applications.Telemetry.DataModels.Record;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A collector stand-in on a free 127.0.0.1 port for each test, and settings pointing at it.
/// </summary>
public abstract class CollectorTest : IDisposable
{
    internal const string ClientKey = "client-key";
    internal const string TenantToken = "0123456789abcdef0123456789abcdef-01234567-89ab-cdef-0123-456789abcdef-0001";
    internal readonly Uri Url;
    internal readonly Collector Collector;

    protected CollectorTest()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = new Uri("http://127.0.0.1:" + port + "/Collector/3.0/");
        Collector = new Collector(Url.ToString(), ClientKey);
    }

    public virtual void Dispose()
    {
        Collector.Dispose();
    }

    /// <summary>
    /// Short backoffs; batches wait long, so only a flush sends them.
    /// </summary>
    internal TelemetryManagerSettings Settings(int maxRetries = 2, long? dataPackageSizeLimitBytes = null,
        int? recordsKeptInMemoryLimit = null, string performanceCountersCategoryName = null)
    {
        return new TelemetryManagerSettings("Tests", new AuthenticationSettings("client-id", ClientKey), Url,
            new Dictionary<string, string> { { "Host", "tests" } },
            maxRetries: maxRetries,
            baseBackoffForSendingRetries: TimeSpan.FromMilliseconds(10),
            maxBackoffForSendingRetries: TimeSpan.FromMilliseconds(40),
            maxBatchingWaitingThreshold: TimeSpan.FromMinutes(10),
            dataPackageSizeLimitBytes: dataPackageSizeLimitBytes,
            collectorRequestSizeLimitBytes: dataPackageSizeLimitBytes * 2,
            waitUntilNoRecordsTimeout: TimeSpan.FromSeconds(30),
            recordsKeptInMemoryLimit: recordsKeptInMemoryLimit,
            performanceCountersEnabled: performanceCountersCategoryName != null,
            performanceCountersCategoryName: performanceCountersCategoryName,
            tenantToken: TenantToken);
    }

    internal static Record NewRecord(string name, string value)
    {
        var record = new Record("custom", "test_event");
        record.Extension[name] = value;
        return record;
    }

    private readonly List<Record> _unclaimed = new List<Record>();

    /// <summary>
    /// The next records to reach the collector, in the order they came.
    /// </summary>
    internal List<Record> ReceivedRecords(int count)
    {
        while (_unclaimed.Count < count)
        {
            Collector.Received received;
            Assert.True(Collector.Requests.TryTake(out received, TimeSpan.FromSeconds(20)), "nothing reached the collector");
            _unclaimed.AddRange(received.Request.DataPackages.SelectMany(package => package.Records));
        }

        var records = _unclaimed.Take(count).ToList();
        _unclaimed.RemoveRange(0, count);
        return records;
    }

    /// <summary>
    /// The first record of the given type to reach the collector; the others stay unclaimed.
    /// </summary>
    internal Record ReceivedRecord(string type)
    {
        return ReceivedRecord(record => record.Type == type, type);
    }

    internal Record ReceivedRecord(Func<Record, bool> match, string what)
    {
        for (int seen = 0; ; seen++)
        {
            if (_unclaimed.Count == seen)
            {
                Collector.Received received;
                Assert.True(Collector.Requests.TryTake(out received, TimeSpan.FromSeconds(20)), "no " + what + " record arrived");
                _unclaimed.AddRange(received.Request.DataPackages.SelectMany(package => package.Records));
            }

            if (match(_unclaimed[seen]))
            {
                Record record = _unclaimed[seen];
                _unclaimed.RemoveAt(seen);
                return record;
            }
        }
    }
}

/// <summary>
/// Starts the logger layer against the collector; each test leaves it uninitialized again.
/// </summary>
public abstract class LogManagerTest : CollectorTest
{
    /// <summary>
    /// Through LogManager.Initialize; a metric cadence shorter than LogConfiguration allows goes
    /// into the same settings, with short batching, which then start the static manager directly.
    /// </summary>
    protected void Initialize(TimeSpan? metricCadence = null)
    {
        var configuration = new LogConfiguration
        {
            Source = "Tests",
            EventCollectorUri = Url,
            DataPackage = new DataPackageConfiguration { MaxBatchingWaitingThreshold = TimeSpan.FromMinutes(10) },
            Transmission = new TransmissionConfiguration { WaitUntilNoRecordsTimeout = TimeSpan.FromSeconds(30) },
        };
        var authentication = new AuthenticationSettings("client-id", ClientKey);
        if (metricCadence == null)
        {
            LogManager.Initialize(configuration, TenantToken, authentication);
            return;
        }

        configuration.Authentication = new AuthenticationConfiguration { TenantToken = TenantToken, AuthenticationSettings = authentication };
        var builder = configuration.GetTMBuilderFromConfig();
        builder.MetricCadence = metricCadence;
        builder.MaxBatchingWaitingThreshold = TimeSpan.FromMilliseconds(100);
        StaticTelemetryManager.Initialize(builder.Build());
    }

    public override void Dispose()
    {
        StaticTelemetryManager.BackToUninitialized();
        base.Dispose();
    }
}
