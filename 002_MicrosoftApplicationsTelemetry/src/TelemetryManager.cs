namespace Microsoft.Applications.Telemetry
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using Microsoft.Applications.Telemetry.DataModels;
    using Microsoft.Applications.Telemetry.Events;
    using Microsoft.Applications.Telemetry.External;
    using Microsoft.Applications.Telemetry.Settings;

    /// <summary>
    /// Instance of the TelemetryManager
    /// </summary>
    /// <remarks>
    /// Allows multiple overlapping TelemetryManager lifetimes to exist
    /// </remarks>
    public class TelemetryManager : ITelemetryManager, IDisposable
    {
        /// <summary>
        /// Internal telemetry manager
        /// </summary>
        private TelemetryManagerImpl _telemetryManagerImpl;

        /// <summary>
        /// Tracks when Dispose has already been called
        /// </summary>
        private bool _disposingStarted;

        /// <summary>
        /// Initializes a new instance of the TelemetryManager class.
        /// </summary>
        /// <param name="settings">The settings for this instance of TelemetryManager.</param>
        public TelemetryManager(TelemetryManagerSettings settings)
        {
            Trace.TraceInformation("Starting {0}", "TelemetryManager constructor");
            // Settings is assigned from the checked value, so null settings throw before the
            // implementation is created.
            Settings = Preconditions.IsNotNull(settings, "TelemetryManagerSettings");
            _telemetryManagerImpl = new TelemetryManagerImpl(settings);
            Trace.TraceInformation("Ending {0}", "TelemetryManager constructor");
        }

        /// <summary>
        /// Gets the settings used by this instance of the TelemetryManager.
        /// </summary>
        public TelemetryManagerSettings Settings { get; private set; }

        /// <summary>
        /// Installs the performance counter category.
        /// </summary>
        /// <param name="categoryName">Custom Category Name - should match one in TelemetryManagerSettings.PerformanceCountersCategoryName if used.</param>
        public static void InstallPerformanceCounterCategory(string categoryName = "TelemetryManager") // intentionally lying about category name to prevent mis-use of default instance
        {
            TelemetryManagerImpl.InstallPerformanceCounterCategory(categoryName);
        }

        /// <inheritdoc />
        public void SendRecord(DataModels.Record record)
        {
            // Calls after Dispose are dropped silently, whereas the static wrapper can throw
            // depending on its configured behaviour.
            if (_disposingStarted)
            {
                return;
            }

            _telemetryManagerImpl.SendRecord(record);
        }

        /// <inheritdoc />
        public void SendRecords(IEnumerable<DataModels.Record> records)
        {
            if (_disposingStarted)
            {
                return;
            }

            _telemetryManagerImpl.SendRecords(records);
        }

        /// <inheritdoc />
        public void SendRecordWithToken(DataModels.Record record, string tenantToken)
        {
            if (_disposingStarted)
            {
                return;
            }

            _telemetryManagerImpl.SendRecordWithToken(record, tenantToken);
        }

        /// <inheritdoc />
        public void SendRecordsWithToken(IEnumerable<DataModels.Record> records, string tenantToken)
        {
            if (_disposingStarted)
            {
                return;
            }

            _telemetryManagerImpl.SendRecordsWithToken(records, tenantToken);
        }

        /// <inheritdoc />
        public TelemetryManagerEvents GetTelemetryManagerEvents()
        {
            return _telemetryManagerImpl.GetTelemetryManagerEvents();
        }

        /// <inheritdoc />
        public async Task WaitUntilAllRecordsAreSentAsync()
        {
            await _telemetryManagerImpl.WaitUntilAllRecordsAreSentAsync();
        }

        /// <summary>
        /// Blocks until all records sent so far have been sent.
        /// </summary>
        public void WaitUntilAllRecordsAreSent()
        {
            // Blocks the calling thread on the async wait. Task.Wait reports failures wrapped in
            // an AggregateException.
            _telemetryManagerImpl.WaitUntilAllRecordsAreSentAsync().Wait();
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally releases the managed resources.
        /// </summary>
        public void Dispose()
        {
            // Set before anything is released, so later send calls return early instead of
            // reaching the released implementation.
            _disposingStarted = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">If true, releases both managed and native resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Nulling the implementation makes a repeated Dispose a no-op.
            if (disposing && _telemetryManagerImpl != null)
            {
                _telemetryManagerImpl.Dispose();
                _telemetryManagerImpl = null;
            }
        }
    }
}
