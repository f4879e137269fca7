/*
 * Subscribes to the current AppDomain's unhandled-exception event and turns each exception object
 * into a failure event logged through the given ILogger. After logging, it blocks until the
 * telemetry manager has sent all records. The reader-writer lock guards the _disposingStarted
 * flag. Because of this, FlushAndDispose waits for handlers that are already running, and handlers
 * that fire after it log nothing.
 */
using System;
using System.Threading;

namespace Microsoft.Applications.Telemetry.Patterns.Listeners
{
    class UnhandledExceptionListener
    {
        readonly ILogger _logger;
        const string UnhandledExceptionEventName = "UnhandledExceptionFailure";
        /// <summary>
        /// Set only under the write lock and read only under the read lock.
        /// </summary>
        bool _disposingStarted = false;
        readonly ReaderWriterLockSlim _unhandledExceptionListenerLock = new ReaderWriterLockSlim();

        internal UnhandledExceptionListener(ILogger logger)
        {
            _logger = Microsoft.Applications.Telemetry.External.Preconditions.IsNotNull(logger, "Logger is required.");

            // The subscription lasts from construction until FlushAndDispose removes it.
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
        }

        public void FlushAndDispose()
        {
            // Waits until every handler holding the read lock has finished logging, then blocks
            // new handlers until the flag is set.
            _unhandledExceptionListenerLock.EnterWriteLock();
            _disposingStarted = true;      
            AppDomain.CurrentDomain.UnhandledException -= UnhandledExceptionHandler;
            _unhandledExceptionListenerLock.ExitWriteLock();
        }

        internal EventProperties GetPropertiesFromExceptionObject(Exception exception)
        {
            EventProperties eventProperties = new EventProperties();

            eventProperties.Name = UnhandledExceptionEventName;
            eventProperties.SetProperty("Source", exception.Source, piiKind: PiiType.None);
            eventProperties.SetProperty("StackTrace", exception.StackTrace, piiKind: PiiType.None);
            // Null TargetSite or InnerException is stored as a null property instead of being
            // dereferenced.
            eventProperties.SetProperty("TargetSite", exception.TargetSite == null ? null : exception.TargetSite.ToString(), piiKind: PiiType.None);
            eventProperties.SetProperty("InnerException", exception.InnerException == null ? null : exception.InnerException.ToString(), piiKind: PiiType.None);
            eventProperties.SetProperty("HResult", (long)exception.HResult);

            return eventProperties;
        }

        internal void CreateFailureEventForExceptionObject(Object exceptionObject)
        {
            var exception = exceptionObject as Exception;
            EventProperties eventProperties;
            // ExceptionObject is typed object, so a value that is not an Exception is logged using
            // its runtime type name and ToString.
            if (exception == null)
            {
                eventProperties = new EventProperties();
                eventProperties.Name = UnhandledExceptionEventName;
                _logger.LogFailure(exceptionObject.GetType().ToString(), exceptionObject.ToString(), "Unhandled Exceptions", Guid.NewGuid().ToString(), eventProperties);
            }
            else
            {
                eventProperties = GetPropertiesFromExceptionObject(exception);
                // The signature has the form type_source_hresult, for example
                // System.InvalidOperationException_MyLib_-2146233079.
                _logger.LogFailure(exception.GetType().ToString() + "_" + exception.Source + "_" + exception.HResult.ToString(), exception.Message, "Unhandled Exceptions", Guid.NewGuid().ToString(), eventProperties);
            }

            // We have to manually flush the logger when our container is shutting down or our log event will not be sent to the SDK
            var telemetryManager = (TelemetryManager)StaticTelemetryManager.GetInstanceForDependencyInjection();
            telemetryManager.WaitUntilAllRecordsAreSent();
        }

        void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs exceptionEvent)
        {
            // Several handlers may hold the read lock at once; only FlushAndDispose excludes them.
            _unhandledExceptionListenerLock.EnterReadLock();
            if (!_disposingStarted)
            {
                CreateFailureEventForExceptionObject(exceptionEvent.ExceptionObject);
            }
            _unhandledExceptionListenerLock.ExitReadLock();
        }
    }
}
