using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Applications.Telemetry.Diagnostics;
using Microsoft.Applications.Telemetry.Constants;
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.Events
{
    /// <summary>
    /// Encapsulates all events that are triggered by the TelemetryManager.
    /// </summary>
    public class TelemetryManagerEvents
    {
        /// <summary>
        /// Internal delegates back the All* events, which see every package, including internal KPI
        /// records hidden from the public events.
        /// </summary>
        internal delegate void AllPackageSentHandler(object sender, PackageSentArgs e);
        internal delegate void AllPackageDroppedHandler(object sender, PackageDroppedArgs e);
        internal delegate void AllPackageSendFailedHandler(object sender, PackageSendFailedArgs e);

        /// <summary>
        /// The delegate that is used to implement the PackageSendFailed event.
        /// </summary>
        /// <param name="sender">The sender of this event. This parameter is ignored internally and can be null when calling this method.</param>
        /// <param name="e">The arguments that contains detailed information about the event.</param>
        public delegate void PackageSendFailedHandler(object sender, PackageSendFailedArgs e);

        /// <summary>
        /// The delegate that is used to implement the PackageDropped event.
        /// </summary>
        /// <param name="sender">The sender of this event. This parameter is ignored internally and can be null when calling this method.</param>
        /// <param name="e">The arguments that contains detailed information about the event.</param>
        public delegate void PackageDroppedHandler(object sender, PackageDroppedArgs e);

        /// <summary>
        /// The delegate that is used to implement the PackageSendRetrying event.
        /// </summary>
        /// <param name="sender">The sender of this event. This parameter is ignored internally and can be null when calling this method.</param>
        /// <param name="e">The arguments that contains detailed information about the event.</param>
        public delegate void PackageSendRetryingHandler(object sender, PackageSendRetryingArgs e);

        /// <summary>
        /// The delegate that is used to implement the PackageSending event.
        /// </summary>
        /// <param name="sender">The sender of this event. This parameter is ignored internally and can be null when calling this method.</param>
        /// <param name="e">The arguments that contains detailed information about the event.</param>
        public delegate void PackageSendingHandler(object sender, PackageSendingArgs e);

        /// <summary>
        /// The delegate that is used to implement the PackageSent event.
        /// </summary>
        /// <param name="sender">The sender of this event. This parameter is ignored internally and can be null when calling this method.</param>
        /// <param name="e">The arguments that contains detailed information about the event.</param>
        public delegate void PackageSentHandler(object sender, PackageSentArgs e);

        /// <summary>
        /// Occurs when the sending of a data package after the specified number of retries failed. The records can not be sent, and will be lost forever.
        /// </summary>
        public event PackageSendFailedHandler PackageSendFailed;

        /// <summary>
        /// Occurs when a record is dropped.
        /// </summary>
        public event PackageDroppedHandler PackageDropped;

        /// <summary>
        /// Occurs when a data package is being sent after a retry.
        /// </summary>
        public event PackageSendRetryingHandler PackageSendRetrying;

        /// <summary>
        /// Occurs when a data package is being sent immediately, not retried.
        /// </summary>
        public event PackageSendingHandler PackageSending;

        /// <summary>
        /// Occurs when a data package was successfully sent.
        /// </summary>
        public event PackageSentHandler PackageSent;

        /// <summary>
        /// Occurs when a batch of records has been sent successfully. 
        /// Only internal components are allowed to implement this event.
        /// </summary>
        internal event AllPackageSentHandler AllPackageSent;

        /// <summary>
        /// Occurs when a batch of records has been sent unsuccessfully. 
        /// Only internal components are allowed to implement this event.
        /// </summary>
        internal event AllPackageSendFailedHandler AllPackageSendFailed;

        /// <summary>
        /// Occurs when a batch of records has been dropped. 
        /// Only internal components are allowed to implement this event.
        /// </summary>
        internal event AllPackageDroppedHandler AllPackageDropped;

        /// <summary>
        /// Internal subscribers get the failure for every tenant. Public subscribers are skipped
        /// when the package's tenant token is an internal KPI token. Both groups receive the same
        /// args instance.
        /// </summary>
        internal void TriggerPackageSendFailed(IEnumerable<Record> records, AggregateException exception, string datapackageIdentifier, string tenantToken)
        {
            var args = new PackageSendFailedArgs(records, exception, datapackageIdentifier);
            // This must stay above the internal-token check, or internal components would stop
            // hearing about failed internal KPI packages.
            TriggerAllPackageSendFailed(args);

            if (IsInternalKPIEvent(tenantToken))
            {
                return;
            }

            if (PackageSendFailed == null)
            {
                return;
            }

            // Each handler is called on its own, so one that throws cannot stop the rest. Its
            // exception is logged and not rethrown to the sending code.
            foreach (PackageSendFailedHandler handler in PackageSendFailed.GetInvocationList())
            {
                try
                {
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
                catch (Exception ex)
                {
                    LimitingTraceLogger.TraceError("Caught exception while triggering PackageSendFailed event. Exception was: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Filtering here is per record, not per package token. A mixed batch still reports its
        /// non-internal records to public subscribers.
        /// </summary>
        internal void TriggerPackageDropped(IEnumerable<RecordWithMetadata> recordsWithMetadatas, PackageDroppedArgs.Reason droppingReason, string datapackageIdentifier = null)
        {
            // Internal subscribers get the full, unfiltered set before internal records are
            // removed.
            TriggerAllPackageDropped(recordsWithMetadatas, droppingReason, datapackageIdentifier);

            var records = recordsWithMetadatas
                .Where(recordWithMetadata => !TenantTokens.ASTTenantTokensSet.Contains(recordWithMetadata.TenantToken))
                .Select(recordWithMetadata => recordWithMetadata.Record)
                .ToList();

            // If every record was internal, no public event is raised at all, not even one with an
            // empty list.
            if (records.Any())
            {
                var args = new PackageDroppedArgs(records, droppingReason, datapackageIdentifier);

                if (PackageDropped != null)
                {
                    foreach (PackageDroppedHandler handler in PackageDropped.GetInvocationList())
                    {
                        try
                        {
                            if (handler != null)
                            {
                                handler(this, args);
                            }
                        }
                        catch (Exception ex)
                        {
                            LimitingTraceLogger.TraceError("Caught exception while triggering RecordsDropped event. Exception was: {0}", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrying has no internal counterpart, so internal KPI packages return before any args
        /// are built.
        /// </summary>
        internal void TriggerPackageSendRetrying(IEnumerable<Record> records, Exception lastException, string datapackageIdentifier, string tenantToken)
        {

            if (IsInternalKPIEvent(tenantToken))
            {
                return;
            }
            var args = new PackageSendRetryingArgs(records, lastException, datapackageIdentifier);

            if (PackageSendRetrying == null)
            {
                return;
            }

            foreach (PackageSendRetryingHandler handler in PackageSendRetrying.GetInvocationList())
            {
                try
                {
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
                catch (Exception ex)
                {
                    LimitingTraceLogger.TraceError("Caught exception while triggering PackageSendRetrying event. Exception was: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Like retrying, sending has no internal event; internal KPI packages are never announced.
        /// </summary>
        internal void TriggerPackageSending(IEnumerable<Record> records, string datapackageIdentifier, string tenantToken)
        {
            if (IsInternalKPIEvent(tenantToken))
            {
                return;
            }

            var args = new PackageSendingArgs(records, datapackageIdentifier);

            if (PackageSending == null)
            {
                return;
            }

            foreach (PackageSendingHandler handler in PackageSending.GetInvocationList())
            {
                try
                {
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
                catch (Exception ex)
                {
                    LimitingTraceLogger.TraceError("Caught exception while triggering PackageSending event. Exception was: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Internal subscribers hear of every successful send before public subscribers, even for
        /// internal KPI tenants.
        /// </summary>
        internal void TriggerPackageSent(IEnumerable<Record> records, int numberOfRetries, string datapackageIdentifier, string tenantToken)
        {
            var args = new PackageSentArgs(records, numberOfRetries, datapackageIdentifier);
            TriggerAllPackageSent(args);

            if (IsInternalKPIEvent(tenantToken))
            {
                return;
            }

            if (PackageSent == null)
            {
                return;
            }

            foreach (PackageSentHandler handler in PackageSent.GetInvocationList())
            {
                try
                {
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
                catch (Exception ex)
                {
                    LimitingTraceLogger.TraceError("Caught exception while triggering PackageSent event. Exception was: {0}", ex);
                }
            }
        }


        private void TriggerAllPackageSent(PackageSentArgs args)
        {
            if (AllPackageSent == null)
            {
                return;
            }

            foreach (AllPackageSentHandler handler in AllPackageSent.GetInvocationList())
            {
                try
                {
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
                catch (Exception ex)
                {
                    LimitingTraceLogger.TraceError("Caught exception while triggering internal AllPackageSent event. Exception was: {0}", ex);
                }
            }
        }

        private void TriggerAllPackageSendFailed(PackageSendFailedArgs args)
        {
            if (AllPackageSendFailed == null)
            {
                return;
            }

            foreach (AllPackageSendFailedHandler handler in AllPackageSendFailed.GetInvocationList())
            {
                try
                {
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
                catch (Exception ex)
                {
                    LimitingTraceLogger.TraceError("Caught exception while triggering AllPackageSendFailed event. Exception was: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Internal-only notification for dropped records. The drop counter is updated whether or
        /// not anyone subscribes. Example: dropping 5 records, 2 of them internal, adds 5, not 3.
        /// </summary>
        private void TriggerAllPackageDropped(IEnumerable<RecordWithMetadata> recordsWithMetadatas, PackageDroppedArgs.Reason droppingReason, string datapackageIdentifier)
        {
            PackageDroppedArgs args = new PackageDroppedArgs(recordsWithMetadatas.Select(record => record.Record), droppingReason, datapackageIdentifier);
            // This count enumerates recordsWithMetadatas a second time, so the sequence must be
            // re-enumerable.
            StaticTelemetryManager.UpdateMetricForInternalKPI(TelemetryManagerMetrics.RecordsDroppedByClientCount, recordsWithMetadatas.Count());
            if (AllPackageDropped == null)
            {
                return;
            }

            foreach (AllPackageDroppedHandler handler in AllPackageDropped.GetInvocationList())
            {
                try
                {
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
                catch (Exception ex)
                {
                    LimitingTraceLogger.TraceError("Caught exception while triggering AllRecordsDropped event. Exception was: {0}", ex);
                }
            }
        }
        /// <summary>
        /// A null or empty token is never treated as internal. Records without a token therefore
        /// always reach public subscribers.
        /// </summary>
        private bool IsInternalKPIEvent(string tenantToken)
        {
            if (string.IsNullOrEmpty(tenantToken))
            {
                return false;
            }
            return TenantTokens.ASTTenantTokensSet.Contains(tenantToken);
        }
    }
}
