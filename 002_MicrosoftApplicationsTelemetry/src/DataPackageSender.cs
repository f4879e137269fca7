/*
 * Sends one serialized DataPackage to the collector by HTTP POST and blocks the calling thread
 * until it succeeds or the retry policy gives up. SendToCollector runs the retry loop. Each
 * attempt calls the overridable SendToCollectorNoRetry, which hands off to PrepareAndIssueRequest.
 * That method serializes the package with an HMAC prefix into a pooled buffer, gzips it in place
 * if configured, and posts the bytes with content type, tenant key and encoding headers. The only
 * state held across calls is the HttpClient, whose user-agent and client-id headers are set once
 * in the constructor; the counters and events objects receive measurements and lifecycle
 * notifications.
 */
namespace Microsoft.Applications.Telemetry
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using Microsoft.Applications.Telemetry.Constants;
    using Microsoft.Applications.Telemetry.Diagnostics;
    using Microsoft.Applications.Telemetry.Events;
    using Microsoft.Applications.Telemetry.External;
    using Microsoft.Applications.Telemetry.Settings;
    using Microsoft.Applications.Telemetry.DataModels;

    /// <summary>
    /// A thread safe, responsible for sending a serialized <see cref="DataPackage"/> to the SDK backend, returns the result.
    /// Work to send a DataPackage is blocking, user is responsible to call this class in a new thread.
    /// Not holding state, can be used to send concurrently.
    /// </summary>
    internal class DataPackageSender
    {
        private const string BondContentType = "application/bond-compact-binary";
        private const string ClientIdHeader = "Client-Id";
        private const string CollectorInfoHeader = "Collector";
        private const string ContentEncodingType = "gzip";

        private readonly string _userAgentName;
        private readonly TelemetryManagerSettings _settings;
        private readonly IRetryPolicyFactory _retryPolicyFactory;
        private readonly TelemetryManagerEvents _events;
        private readonly SendTaskCounters _counters;
        private HttpClient _httpClient;

        /// <summary>
        /// The user-agent and client id are added once as default headers, so every request posted
        /// through this instance's HttpClient carries them.
        /// </summary>
        public DataPackageSender(TelemetryManagerSettings settings, IRetryPolicyFactory retryPolicyFactory, TelemetryManagerEvents telemetryManagerEvents, SendTaskCounters counters)
        {
            _counters = counters.IsNotNull(nameof(counters));
            _settings = settings.IsNotNull(nameof(settings));
            _retryPolicyFactory = retryPolicyFactory.IsNotNull(nameof(retryPolicyFactory));
            _events = telemetryManagerEvents.IsNotNull(nameof(telemetryManagerEvents));
            _userAgentName = $"{LibraryInfo.LibraryName}, version: {LibraryInfo.LibraryVersion}, [{settings.Source}]";
            _httpClient = new HttpClient();
            _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("user-agent", _userAgentName);
            _httpClient.DefaultRequestHeaders.TryAddWithoutValidation(ClientIdHeader, _settings.AuthenticationSettings.ClientId);

            Trace.TraceInformation("DataPackageSender with UserAgent name: {0}", _userAgentName);
        }

        /// <summary>
        /// Blocks across all attempts, including backoff sleeps; a null tenantToken means the
        /// settings token is used for the request header and is reported with the sent and failed
        /// events.
        /// </summary>
        public void SendToCollector(DataPackage dataPackage, string tenantToken = null)
        {
            // An empty package is rejected before any event fires or any request is made.
            Preconditions.IsTrue(dataPackage.Records.Count > 0, "Trying to send DP [{0}] with 0 records", dataPackage.DataPackageId);

            // A fresh policy is created for each call, so retry state and backoff progression are
            // not shared between packages.
            IRetryPolicy retryPolicy = _retryPolicyFactory.CreateRetryPolicyInstance();
            List<Exception> exceptionsRaisedDuringSendRetries = new List<Exception>();
            _events.TriggerPackageSending(dataPackage.Records, dataPackage.DataPackageId, tenantToken);
            int sendRetryNum = 0;
            // Each pass makes one attempt; the loop ends only on an OK status or when the policy
            // declines to retry. Exceptions other than HttpRequestException and AggregateException
            // leave both the loop and the method.
            while (true)
            {
                Exception lastExceptionRaised = null;
                HttpStatusCode statusCode = HttpStatusCode.Unused;

                try
                {
                    // sendRetryNum is serialized into the request as its retry count, so every
                    // attempt serializes the package again rather than reusing earlier bytes.
                    statusCode = SendToCollectorNoRetry(dataPackage, sendRetryNum, tenantToken);

                    // Only 200 counts as success; any other code, such as 202 or 204, falls
                    // through to the failure path.
                    if (statusCode == HttpStatusCode.OK)
                    {
                        _events.TriggerPackageSent(dataPackage.Records, sendRetryNum, dataPackage.DataPackageId, tenantToken ?? _settings.TenantToken);
                        break;
                    }
                }
                catch (HttpRequestException httpException)
                {
                    exceptionsRaisedDuringSendRetries.Add(httpException);
                    lastExceptionRaised = httpException;
                }
                catch (AggregateException aggException)
                {
                    // Inner exceptions are collected one by one, so the final AggregateException
                    // holds a flat list across all attempts.
                    exceptionsRaisedDuringSendRetries.AddRange(aggException.InnerExceptions);
                    lastExceptionRaised = aggException;
                }

                // will throw in case of http exception or non-OK http statusCode - sendResult should be status code of a valid response
                if (lastExceptionRaised == null)
                {
                    // A non-OK response raised no exception, so one is built from the status name
                    // (for example "ServiceUnavailable" for 503) to keep one exception per failed
                    // attempt. When an exception was thrown instead, statusCode is still Unused at
                    // this point.
                    lastExceptionRaised = new WebException(statusCode.ToString());
                    exceptionsRaisedDuringSendRetries.Add(lastExceptionRaised);
                }

                StaticTelemetryManager.UpdateMetricForInternalKPI(TelemetryManagerMetrics.TotalCaughtExceptionsCount);
                _counters.RecordHttpStatus(statusCode);

                TimeSpan sleepDuration;
                // The policy decides from the status code; after a thrown exception it receives
                // Unused.
                bool shouldRetry = retryPolicy.ShouldRetry(out sleepDuration, statusCode);
                LimitingTraceLogger.TraceWarning("Sending DP [{0}], retry {1} failed, tenantToken: {2} records num: {3}, shouldRetry: {4}, returnCode: {5}", dataPackage.DataPackageId, sendRetryNum, tenantToken ?? _settings.TenantToken, dataPackage.Records.Count, shouldRetry, statusCode);
                if (!shouldRetry)
                {
                    LimitingTraceLogger.TraceError("No more retries for DP [{0}] with tenantToken [{1}] - FAILING", dataPackage.DataPackageId, tenantToken);
                    // All exceptions from every attempt are reported together once the policy
                    // stops retrying.
                    _events.TriggerPackageSendFailed(dataPackage.Records, new AggregateException(exceptionsRaisedDuringSendRetries), dataPackage.DataPackageId, tenantToken ?? _settings.TenantToken);
                    break;
                }

                StaticTelemetryManager.UpdateMetricForInternalKPI(TelemetryManagerMetrics.RetriesCount);
                _events.TriggerPackageSendRetrying(dataPackage.Records, lastExceptionRaised, dataPackage.DataPackageId, tenantToken);
                _counters.RecordBackoffSleepDuration(sleepDuration.TotalMilliseconds);

                // Blocks the caller's thread for the whole backoff; nothing in this method
                // interrupts the wait.
                Thread.Sleep(sleepDuration);

                sendRetryNum++;
            }
        }

        /// <summary>
        /// A single attempt that returns the response status and lets transport failures propagate
        /// as exceptions to the retry loop.
        /// </summary>
        protected virtual HttpStatusCode SendToCollectorNoRetry(DataPackage dataPackage, int retryNum, string tenantToken = null /** if not null overrides the default token */)
        {
            return PrepareAndIssueRequest(dataPackage, retryNum, tenantToken);
        }

        private HttpStatusCode PrepareAndIssueRequest(DataPackage dataPackage, int retryNum, string tenantToken = null /** if not null overrides the default token */)
        {
            var httpMessage = new HttpRequestMessage(HttpMethod.Post, _settings.CollectorUrl);

            // The stream wraps the pooled array directly, so serialized and compressed bytes land
            // in that array and are later sent from it. The stream cannot grow past the array, so
            // a payload larger than the buffer throws NotSupportedException.
            using (var pooledBuffer = BufferPoolInstances.LargeBuffers.TakePooledItem())
            using (var stream = new MemoryStream(pooledBuffer.Item))
            {
                // A MemoryStream over an array starts with Length equal to the array size;
                // truncating to zero makes Length count only the bytes written below.
                stream.SetLength(0);

                var serializationStopwatch = Stopwatch.StartNew();
                DataPackageToStream(dataPackage, _settings.AuthenticationSettings.ClientKey, retryNum, stream);
                // Taken before compression; this uncompressed size is the one the package limit
                // check uses.
                int lengthBeforeCompress = (int)stream.Length;
                int lengthAfterCompress;
                if (_settings.CompressPackage)
                {
                    CompressStream(stream);
                    // The compressed bytes now start at offset 0 of the pooled array, and this
                    // length bounds what is sent.
                    lengthAfterCompress = stream.ToArray().Length;
                }
                else
                {
                    lengthAfterCompress = lengthBeforeCompress;
                }

                _counters.RecordSerializationEnd(serializationStopwatch.ElapsedMilliseconds);
                _counters.RecordRequestSize(lengthAfterCompress);

                // An oversized package is only logged and counted; the request is still sent.
                if (lengthBeforeCompress > _settings.DataPackageSizeLimitBytes)
                {
                    LimitingTraceLogger.TraceWarning("Request [{0} bytes] is bigger than the DataPackage limit [{1} bytes]", lengthBeforeCompress, _settings.DataPackageSizeLimitBytes);
                    _counters.RecordContentLengthExceeded();
                }
                // Sends exactly the first lengthAfterCompress bytes of the pooled array, which
                // hold either the raw or the gzipped payload.
                using (var content = new ByteArrayContent(pooledBuffer.Item, 0, lengthAfterCompress))
                {
                    content.Headers.ContentType = new MediaTypeHeaderValue(BondContentType);
                    // A per-call token overrides the settings token; when both are null or empty,
                    // no x-apikey header is added.
                    if (!String.IsNullOrEmpty(tenantToken))
                    {
                        content.Headers.Add("x-apikey", tenantToken);
                    }
                    else if (!String.IsNullOrEmpty(_settings.TenantToken))
                    {
                        content.Headers.Add("x-apikey", _settings.TenantToken);
                    }
                    if (_settings.CompressPackage)
                    {
                        content.Headers.ContentEncoding.Add(ContentEncodingType);
                    }

                    httpMessage.Content = content;

                    // use a new stopwatch here instead of reset to be safer
                    var rawSendingStopwatch = Stopwatch.StartNew();
                    try
                    {
                        // Waiting on Result makes the async post blocking and wraps failures in an
                        // AggregateException; any status, success or not, is returned without
                        // throwing.
                        return _httpClient.PostAsync(_settings.CollectorUrl, content).Result.StatusCode;
                    }
                    catch (AggregateException e)
                    {
                        // Flattening removes nested AggregateExceptions, so the retry loop's catch
                        // collects the underlying errors directly.
                        throw e.Flatten();
                    }
                    finally
                    {
                        // Runs on success and failure alike, so send time is recorded for every
                        // attempt.
                        _counters.RecordRawSendingEnd(rawSendingStopwatch.ElapsedMilliseconds);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the package in a single-package request that carries the retry count, then writes
        /// it HMAC-signed to outStream. The size helper also calls this to measure serialized size.
        /// </summary>
        public static void DataPackageToStream(DataPackage dataPackage, string authenicationKey, int sendRetryNum, Stream outStream)
        {
            ClientToCollectorRequest c2C = new ClientToCollectorRequest();
            c2C.DataPackages.Add(dataPackage);
            c2C.RequestRetryCount = sendRetryNum;
            Serializer.SerializeWithHmac(c2C, authenicationKey, outStream);
        }

        /// <summary>
        /// Gzips the stream's current contents back into the same stream: it copies the bytes out,
        /// truncates the stream, then writes them through a GZipStream that targets the same
        /// MemoryStream.
        /// </summary>
        public static void CompressStream(MemoryStream memoryStream)
        {
            using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Compress))
            {
                byte[] array = memoryStream.ToArray();
                memoryStream.SetLength(0);
                // Disposing the GZipStream writes its trailer and, since leaveOpen is not set,
                // also closes memoryStream; ToArray still works on a closed MemoryStream, which
                // the caller relies on.
                gZipStream.Write(array, 0, array.Length);
            }
        }
    }
}
