namespace LoggingExample
{
    using System;
    using Microsoft.Applications.Telemetry;
    using Microsoft.Applications.Telemetry.Models;
    using Microsoft.Applications.Telemetry.Settings;

    /// <summary>
    /// Logs an event, a failure, an operation and a sampled metric to the collector whose address
    /// and client key are given on the command line, then uploads them and shuts down.
    /// </summary>
    public static class Program
    {
        private const string TenantToken = "00000000000000000000000000000000-00000000-0000-0000-0000-000000000000-0000";

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: LoggingExample.exe http://127.0.0.1:PORT/ CLIENT_KEY");
                Environment.Exit(2);
            }

            var configuration = new LogConfiguration
            {
                Source = "LoggingExample",
                EventCollectorUri = new Uri(new Uri(args[0]), "Collector/3.0/")
            };
            LogManager.Initialize(configuration, TenantToken, new AuthenticationSettings("example-client", args[1]));

            ILogger logger = LogManager.GetLogger();
            var properties = new EventProperties("example_started");
            properties.SetProperty("Mode", "console");
            logger.LogEvent(properties);
            logger.LogFailure("example_failure", "Something went wrong, on purpose.");

            var operation = new Operation("example_operation");
            operation.Begin();
            operation.End(ResultType.Success);

            logger.LogSampledMetric("example_queue_length", 42, "items");

            LogManager.UploadNow();
            LogManager.FlushAndTearDown();
            Console.WriteLine("Sent an event, a failure, an operation and a sampled metric to {0}", configuration.EventCollectorUri);
        }
    }
}
