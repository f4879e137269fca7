namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net;
    using Microsoft.Applications.Telemetry.External;

    /// <summary>
    /// The performance counters of the senders.
    /// </summary>
    internal class SendTaskCounters
    {
        private readonly PerformanceCounter _recordsSent;
        private readonly PerformanceCounter _failedRequests;
        private readonly PerformanceCounter _contentLengthExceeded;
        private readonly StatsCounter _queueLength;
        private readonly StatsCounter _takeTime;
        private readonly StatsCounter _sendTime;
        private readonly StatsCounter _serializationTime;
        private readonly StatsCounter _rawSendingTime;
        private readonly StatsCounter _requestSize;
        private readonly StatsCounter _backoffSleep;

        /// <summary>
        /// Must be built before registrationTools.CreateCounters runs, like every counter group.
        /// </summary>
        public SendTaskCounters(PerformanceCountersRegistrationTools registrationTools)
        {
            Preconditions.IsNotNull(registrationTools, "registrationTools");

            _recordsSent = new PerformanceCounter(registrationTools,
                "Sender # Records sent - per interval",
                "Number of Records sent to the collector - per interval",
                PerformanceCounterType.CounterDelta32);
            _failedRequests = new PerformanceCounter(registrationTools,
                "Sender # failed requests - per interval",
                "Number of requests the collector did not answer with OK - per interval",
                PerformanceCounterType.CounterDelta32);
            _contentLengthExceeded = new PerformanceCounter(registrationTools,
                "Sender # requests over the DataPackage size limit - per interval",
                "Number of requests bigger than the DataPackage size limit - per interval",
                PerformanceCounterType.CounterDelta32);
            _queueLength = new StatsCounter(registrationTools,
                "Sender inbound queue length",
                "the number of batches waiting for a sender");
            _takeTime = new StatsCounter(registrationTools,
                "Sender Time waiting in queue Take() in millis",
                "the time a sender waited for a batch, measured in millis");
            _sendTime = new StatsCounter(registrationTools,
                "Sender Time taken to send a package in millis",
                "the time taken to send a package with its retries, measured in millis");
            _serializationTime = new StatsCounter(registrationTools,
                "Sender Time taken to serialize a package in millis",
                "the time taken to serialize and compress a package, measured in millis");
            _rawSendingTime = new StatsCounter(registrationTools,
                "Sender Time taken by one request in millis",
                "the time taken by one request to the collector, measured in millis");
            _requestSize = new StatsCounter(registrationTools,
                "Sender Request size in bytes",
                "the size of a request body in bytes");
            _backoffSleep = new StatsCounter(registrationTools,
                "Sender Backoff sleep before a retry in millis",
                "the time slept before retrying a request, measured in millis");
        }

        public void RecordQueueLength(int queueLength)
        {
            _queueLength.Push(queueLength);
        }

        public void RecordTakeTime(long elapsedMilliseconds)
        {
            _takeTime.Push(elapsedMilliseconds);
        }

        public void RecordSendTime(List<RecordWithMetadata> records, long elapsedMilliseconds)
        {
            _recordsSent.IncrementBy(records.Count);
            _sendTime.Push(elapsedMilliseconds);
        }

        /// <summary>
        /// Called for every attempt that did not end in OK.
        /// </summary>
        public void RecordHttpStatus(HttpStatusCode statusCode)
        {
            _failedRequests.Increment();
        }

        public void RecordBackoffSleepDuration(double milliseconds)
        {
            _backoffSleep.Push((long)milliseconds);
        }

        public void RecordSerializationEnd(long elapsedMilliseconds)
        {
            _serializationTime.Push(elapsedMilliseconds);
        }

        public void RecordRequestSize(int sizeBytes)
        {
            _requestSize.Push(sizeBytes);
        }

        public void RecordContentLengthExceeded()
        {
            _contentLengthExceeded.Increment();
        }

        public void RecordRawSendingEnd(long elapsedMilliseconds)
        {
            _rawSendingTime.Push(elapsedMilliseconds);
        }
    }
}
