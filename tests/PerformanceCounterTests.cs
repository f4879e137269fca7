using System;
using System.Diagnostics;
using Microsoft.Applications.Telemetry;
using Xunit;

public class PerformanceCounterTests : CollectorTest
{
    /// <summary>
    /// Mono keeps every custom counter of a process in one page (4 KB) of memory; the library's
    /// category (105 counters, about 13 KB of names and help) does not fit, so creating it throws
    /// there, whether installed first or by the manager. The manager then turns its counters off
    /// and still sends.
    /// </summary>
    [Fact]
    public void AManagerWhoseCounterCategoryCannotBeCreatedSendsWithCountersOff()
    {
        string category = "Tests_" + Guid.NewGuid().ToString("N");
        Assert.Throws<InvalidOperationException>(() => TelemetryManager.InstallPerformanceCounterCategory(category));
        using (var manager = new TelemetryManager(Settings(performanceCountersCategoryName: category)))
        {
            Assert.False(manager.Settings.PerformanceCountersEnabled);
            manager.SendRecord(NewRecord("a", "1"));
            manager.WaitUntilAllRecordsAreSent();
            Assert.Equal("1", Assert.Single(ReceivedRecords(1)).Extension["a"]);
        }

        Assert.False(PerformanceCounterCategory.Exists(category));
    }
}
