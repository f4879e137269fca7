using System;
using System.Diagnostics;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.Metrics;

namespace Microsoft.Applications.Telemetry.Models
{
    /// <summary>
    /// Represents an Operation; i.e., some user or system activity with a well-defined start and stop.<br />
    /// Common examples include starting or shutting down a process or handling a web request.
    /// </summary>
    public sealed class Operation : BaseCounter, IDisposable
    {
        private readonly OperationData _operationData;
        private readonly EventProperties _eventProperties;
        private long _startTime;       
        private long _endTime;
        private readonly Stopwatch _metricStopwatch = new Stopwatch();
        private bool _enableMetrics;
        private bool _disposed;
        private ILogger _logger;

        internal OperationData OperationData
        {
            get
            {
                return _operationData;
            }
        }

        internal OperationMetric OperationMetric { get; private set; }

        /// <summary>
        /// An Operation always reports that it has samples, unlike SampledMetric, which waits for a
        /// first value.
        /// </summary>
        internal override bool HasSamples
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Initializes the Operation    
        /// </summary>
        /// <param name="operationName">Name of the operation</param>
        /// <param name="enableMetrics">Whether to report operation as a metric</param>
        /// <param name="instanceName">Instance Name of the Operation</param>
        /// <param name="objectClass">Object Class of the Operation</param>
        /// <param name="objectId">Object id of the Operation</param>
        /// <param name="properties">Operation specific properties</param>
        /// <param name="logger">Optional logger instance for logging the operation</param>
        public Operation(string operationName, bool enableMetrics = false, string instanceName = null, string objectClass = null, string objectId = null, EventProperties properties = null, ILogger logger = null)
            : base(operationName, instanceName)
        {
            // A null logger falls back to the internal logger, so _logger is never null after
            // construction.
            _logger = logger ?? InternalLogManager.GetLogger(null);

            // With metrics on, timing goes to a shared OperationMetric and no OperationData or
            // properties are kept. Both stay null in this mode and are only read in the other
            // branch of End.
            if (enableMetrics)
            {
                OperationMetric = MetricsManager.GetOrAddOperationMetric(_logger,operationName, instanceName, objectClass, objectId, properties);
                _enableMetrics = true;
            }
            else
            {
                _operationData = new OperationData(operationName, 0, ResultType.Unknown)
                {
                    ObjectClass = objectClass,
                    ObjectId = objectId
                };
                _eventProperties = properties;

                // A non-empty instance name is added as the "InstanceName" property and changes
                // the event type to "OperationInstance". Properties passed in by the caller are
                // that same object and get both changes.
                if (!String.IsNullOrEmpty(InstanceName))
                {
                    if (_eventProperties == null)
                    {
                        _eventProperties = new EventProperties();
                    }

                    _eventProperties.SetProperty("InstanceName", InstanceName, PiiType.None);
                    _eventProperties.EventType = "OperationInstance";
                }
            }
        }

        public void Begin()
        {
           // After Dispose, Begin and End do nothing.
           if (_disposed)
            {
                return;
            }

            if (_enableMetrics)
            {
                OperationMetric.Begin(_metricStopwatch);
            }
            else
            {
                _startTime = DateTime.UtcNow.ToEpochMillis();

                // StartOperation here and EndOperation in End are only called when the log manager
                // is initialized and has a correlation context.
                if(InternalLogManager.IsInitialized && InternalLogManager.SemanticContext.CorrelationInfoContext != null)
                {
                    InternalLogManager.SemanticContext.CorrelationInfoContext.StartOperation();
                }
            }
        }

        public void End(ResultType result = ResultType.Success)
        {
            if (_disposed)
            {
                return;
            }

            // _endTime is set in both modes because Dispose reads it to tell whether End already
            // ran.
            _endTime = DateTime.UtcNow.ToEpochMillis();
            if (_enableMetrics)
            {
                OperationMetric.End(_metricStopwatch, result);
            }
            else
            {
                // The absolute difference keeps the duration non-negative. For example, start
                // 1,000 and end 1,250 give 250 ms. Without Begin there is no start, and 0 ms.
                _operationData.Duration = _startTime == 0 ? 0 : Math.Abs(_startTime - _endTime);
                _operationData.Result = result;
                _logger.LogOperation(_operationData, _eventProperties);

                if(InternalLogManager.IsInitialized && InternalLogManager.SemanticContext.CorrelationInfoContext != null)
                {
                    InternalLogManager.SemanticContext.CorrelationInfoContext.EndOperation();
                }
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // Dispose without End logs the operation once with result Unknown. End must run before
            // _disposed is set, because End returns early once disposed.
            if (_endTime == 0)
            {
                End(ResultType.Unknown);
            }
            _disposed = true;
        }
    }
}
