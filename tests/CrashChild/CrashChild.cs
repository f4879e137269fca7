using System;
using System.Threading;
using Microsoft.Applications.Telemetry;
using Microsoft.Applications.Telemetry.Models;
using Microsoft.Applications.Telemetry.Settings;

/// <summary>
/// Usage: CrashChild.exe COLLECTOR_URL CLIENT_KEY TENANT_TOKEN. Starts LogManager against the
/// collector, monitors unhandled exceptions and lets one escape a new thread, which ends the process.
/// </summary>
public static class CrashChild
{
    public static void Main(string[] args)
    {
        var configuration = new LogConfiguration { Source = "CrashChild", EventCollectorUri = new Uri(args[0]) };
        LogManager.Initialize(configuration, args[2], new AuthenticationSettings("client-id", args[1]));
        new SystemListener().MonitorUnhandledExceptions();

        var thread = new Thread(() => { throw new InvalidOperationException("crashed on purpose"); });
        thread.Start();
        thread.Join();
    }
}
