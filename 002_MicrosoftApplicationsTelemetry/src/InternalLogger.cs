/*
 * Turns each kind of telemetry call (custom event, sampled or aggregated metric, operation,
 * failure, trace, state, alert, health state, blob metadata) into an Aria Record and passes it to
 * the injected IRecordSink under this logger's tenant token. Each public Log method checks its
 * arguments, does nothing more while LoggingEnabled is false, then calls a Build method. Every
 * Build method starts from CreateEventRecord, which stamps the shared event info, the cloud
 * service info and the merged context properties, and then adds its own prefixed fields. Settings
 * can come through the constructor or be assigned once later, and logging only becomes enabled
 * when they arrive. Per-tenant init ids and sequence numbers live in static dictionaries on
 * InternalLogManager, so every logger using the same token shares them.
 */
using Microsoft.Applications.Telemetry.Aria;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.DataTags;
using Microsoft.Applications.Telemetry.External;
using Microsoft.Applications.Telemetry.Settings;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace Microsoft.Applications.Telemetry
{
    internal class InternalLogger : ILogger
    {
        /// <summary>
        /// Token passed to the sink with every record. When null, the init id and sequence counters
        /// fall back to the settings' TenantToken.
        /// </summary>
        private readonly string _tenantToken;

        /// <summary>
        /// Occurs before every LogSampledMetric is sent
        /// </summary>
        internal event EventHandler<Record> SampledMetricEventRecordCreated = delegate { };

        /// <summary>
        /// Written to every record as EventInfo.Source. It is set by the constructor, or by the
        /// Settings setter if it is still empty at that point.
        /// </summary>
        internal string Source { get; private set; }

        /// <summary>
        /// Per-logger context values that SetContext fills. CreateEventRecord merges them into
        /// every event's properties before the process-wide InternalLogManager.CustomProperties.
        /// </summary>
        internal EventProperties CustomProperties = new EventProperties();

        /// <summary>
        /// Starts false and is set to true only once settings are supplied, through the constructor
        /// or the Settings setter. While it is false, the Log methods validate their arguments and
        /// then drop the event.
        /// </summary>
        internal bool LoggingEnabled { get; set; }

        /// <summary>
        /// Built as "&lt;LibraryName&gt;-&lt;LibraryVersion&gt;" and sent as EventInfo.SdkVersion.
        /// It stays null until settings are supplied.
        /// </summary>
        private string _sdkNameAndVersion;

        private TelemetryManagerSettings _settings;
        /// <summary>
        /// Write-once property for loggers built without settings. Assigning it has the same effect
        /// as passing settings to the constructor.
        /// </summary>
        internal TelemetryManagerSettings Settings
        {
            get
            {
                return _settings;
            }

            set
            {
                // A second assignment fails this check, so the semantic context and source cannot
                // be replaced after the first one.
                Preconditions.IsNull(_settings, "TelemetryManagerSettings cannot be set twice.");
                _settings = Preconditions.IsNotNull(value, "TelemetryManagerSettings parameter must not be null.");

                // A source given to the constructor is kept, and the settings' Source only fills
                // an empty one.
                if (string.IsNullOrEmpty(Source))
                {
                    Source = _settings.Source;
                }

                this._semanticContext = new SemanticContext(_settings, false);

                _sdkNameAndVersion = LibraryInfo.LibraryName + "-" + LibraryInfo.LibraryVersion;

                // Enabling comes last, after the semantic context and SDK string that
                // CreateEventRecord needs are both in place.
                this.LoggingEnabled = true;
            }
        }

        private SemanticContext _semanticContext;
        // sink that receives Aria records for the logger
        private IRecordSink _recordSink;

        /// <summary>
        /// The sink is required. Settings, source and token are optional, but a source is required
        /// whenever settings are passed.
        /// </summary>
        internal InternalLogger(IRecordSink sink, TelemetryManagerSettings settings = null, string source = null, string tenantToken = null)
        {
            Preconditions.IsNotNull(sink, "Record sink needs to be provided");
            
            this._recordSink = sink;

            // With settings, a null or empty source is rejected. Without settings, the source may
            // stay empty and the Settings setter fills it later.
            if (settings != null && string.IsNullOrEmpty(source))
            {
                throw new ArgumentNullException(nameof(source), "Source parameter must not be null.");
            }
            this.Source = source;
            this._settings = settings;
            this._tenantToken = tenantToken;

            // Mirrors the Settings setter. Without settings the logger stays disabled and
            // _semanticContext stays null until Settings is assigned.
            if (this._settings != null)
            {
                this._semanticContext = new SemanticContext(_settings, false);

                _sdkNameAndVersion = LibraryInfo.LibraryName + "-" + LibraryInfo.LibraryVersion;

                this.LoggingEnabled = true;
            }
            
        }

        /// <summary>
        /// Sets the context to be applied globally to this logger.
        /// This method should only be used in cases where the component wants a property to be set for all events in the loggers context
        /// </summary>
        public ISemanticContext SemanticContext
        {
            get
            {
                // Reading the context before settings exist fails here rather than returning the
                // still-null field.
                Preconditions.IsNotNull(_settings, "Telemetry Manager needs to be initialized to use the SemanticContext.");
                return this._semanticContext;
            }
        }

        /// <summary>
        /// Builds the records and sends Telemetry events
        /// </summary>
        public void LogEvent(EventProperties properties)
        {
            // A custom event must have a Name and must not carry an EventType, so its type cannot
            // be overridden.
            Preconditions.IsNotNull(properties, "properties is a required field");
            Preconditions.IsNotNullOrEmpty(properties.Name, "Please specify a Name for your EventProperties");
            Preconditions.IsNull(properties.EventType, "eventType should not be provided");

            if (LoggingEnabled)
            {
                string eventName = properties.Name;
                // Any name that reaches here is replaced by "Custom", so the record starts with
                // type and name "custom". UpdateWithUserOverrides in CreateEventRecord then
                // rewrites EventInfo.Name and EventType with properties.Name in lowercase, e.g.
                // "PageView" ends as name "pageview" with type "custom".
                if (eventName != null)
                {
                    eventName = "Custom";
                }

                Record eventRecord = this.CreateEventRecord(eventName, properties, null);

                LogEventRecord(eventRecord, _tenantToken);
            }
        }

        public void LogAggregatedMetric(AggregatedMetricData data, EventProperties properties = null)
        {
            Preconditions.IsNotNull(data, "data is a required field for LogAggregatedMetric");
            // Validation runs before the LoggingEnabled check, so bad data is reported even while
            // logging is off.
            data.Validate();

            if (LoggingEnabled)
            {
                data.Validate();

                Record eventRecord = BuildAggregatedMetricEvent(data, properties);

                LogEventRecord(eventRecord, _tenantToken);
            }
        }

        /// <summary>
        /// Unlike most Log methods, this one does not pass properties through
        /// VerifyEventTypeIsNull, so a supplied EventType reaches UpdateWithUserOverrides and
        /// replaces the record type.
        /// </summary>
        public void LogOperation(OperationData operation, EventProperties properties = null)
        {
            Preconditions.IsNotNull(operation, "operation is a required field for LogOperation");

            if (LoggingEnabled)
            {
                Record eventRecord = this.BuildOperationEvent(operation, properties);

                LogEventRecord(eventRecord, _tenantToken);
            }
        }

        public void LogFailure(string signature, string detail, string category = null, string id = null, EventProperties properties = null)
        {
            Preconditions.IsNotNullOrEmpty(signature, "Signature is a required field for LogFailure");
            Preconditions.IsNotNullOrEmpty(detail, "Detail is a required field for LogFailure");
            // Arguments are checked before the LoggingEnabled test, so invalid calls fail the same
            // way whether or not settings exist yet.
            VerifyEventTypeIsNull(properties);

            if (LoggingEnabled)
            {
                Record eventRecord = this.BuildFailureEvent(signature, detail, category, id, properties);

                LogEventRecord(eventRecord, _tenantToken);
            }
        }


        public void LogTrace(TraceLevel level, string message, EventProperties properties = null)
        {
            Preconditions.IsNotNullOrEmpty(message, "Message is a required field for LogTrace");
            VerifyEventTypeIsNull(properties);

            if (LoggingEnabled)
            {
                // The trace record also gets the process-wide correlation ids inside
                // BuildTraceEvent.
                Record eventRecord = this.BuildTraceEvent(level, message, properties);

                LogEventRecord(eventRecord, _tenantToken);
            }
        }

        public void LogSampledMetric(string name, double value, string units = null, string instanceName = null,
            string objectClass = null, string objectId = null, EventProperties properties = null)
        {
            Preconditions.IsNotNullOrEmpty(name, "Name is a required field for LogSampledMetric");
            Preconditions.IsNotNull(value, "Value is a required field for LogSampledMetric");
            VerifyEventTypeIsNull(properties);

            if (LoggingEnabled)
            {
                // The arguments are reordered here to match BuildSampledMetricEvent's parameter
                // list: objectClass and objectId come before instanceName and units.
                Record eventRecord = this.BuildSampledMetricEvent(name, value, objectClass, objectId, instanceName, units, properties);
                
                // LogEventRecord raises SampledMetricEventRecordCreated for this record before the
                // sink receives it.
                LogEventRecord(eventRecord, _tenantToken);
            }
        }

        public void LogState(string name, string value, string objectClass = null, string objectId = null, long? timeToLive = null, 
            EventProperties properties = null)
        {
            Preconditions.IsNotNullOrEmpty(name, "Name is a required field for LogState");
            Preconditions.IsNotNullOrEmpty(value, "Value is a required field for LogState");
            VerifyEventTypeIsNull(properties);

            if (LoggingEnabled)
            {
                // Plain state: isTransition is false and no transition signature or detail is
                // sent.
                Record eventRecord = this.BuildStateEvent(name, value, objectClass, objectId, timeToLive, false, null, null, properties);

                LogEventRecord(eventRecord, _tenantToken);
            }
        }

        public void LogStateTransition(string name, string value, string transitionSignature = null, string transitionDetail = null,
            string objectClass = null, string objectId = null, long? timeToLive = null, EventProperties properties = null)
        {
            Preconditions.IsNotNullOrEmpty(name, "Name is a required field for LogStateTransition");
            Preconditions.IsNotNullOrEmpty(value, "Value is a required field for LogStateTransition");
            VerifyEventTypeIsNull(properties);

            if (LoggingEnabled)
            {
                // Same record shape as LogState, with State.IsTransition set to "True" and the
                // optional transition fields added when they are non-empty.
                Record eventRecord = this.BuildStateEvent(name, value, objectClass, objectId, timeToLive, true, transitionSignature, transitionDetail, properties);

                LogEventRecord(eventRecord, _tenantToken);
            }

        }

        public void LogAlert(uint severity, string signature, string category = null, string detail = null, string policyId = null,
            string objectClass = null, string objectId = null, long? nextAlertTime = null, EventProperties properties = null)
        {

            Preconditions.IsNotNullOrEmpty(signature, "Signature is a required field for LogAlert");
            VerifyEventTypeIsNull(properties);

            if (LoggingEnabled)
            {
                // Severity is always sent. The other optional strings are added only when
                // non-empty, and nextAlertTime only when it has a value.
                Record eventRecord = this.BuildAlertEvent(severity, signature, objectClass, objectId, category, detail, policyId, nextAlertTime, properties);

                LogEventRecord(eventRecord, _tenantToken);
            }
        }

        public void LogHealthState(string name, HealthResult value, uint? score = null, HealthDimensionType dimension = HealthDimensionType.Unknown,
            string policyId = null, string objectClass = null, string objectId = null, EventProperties properties = null)
        {
            Preconditions.IsNotNull(name, "The name of the health state is required");
            // HealthResult.Unknown is refused, so only a real health value is ever recorded. The
            // dimension, by contrast, may stay Unknown and is still sent.
            Preconditions.IsTrue(value != HealthResult.Unknown, "A proper value (red, yellow, green) for the health state must be provided");
            VerifyEventTypeIsNull(properties);

            if (LoggingEnabled)
            {
                Record eventRecord = this.BuildHealthStateEvent(name, value, objectClass, objectId, score, dimension, policyId, properties);

                LogEventRecord(eventRecord, _tenantToken);
            }

        }

        /// <summary>
        /// The uri argument is passed on as BuildBlobMetadataEvent's location parameter and ends up
        /// under the BlobMetadata.Uri key.
        /// </summary>
        public void LogBlobMetadata(string id, string category, string uri = null, string description = null, DateTime? startTime = null, DateTime? endTime = null, 
            ulong? blobSize = null, EventProperties properties = null)
        {
            Preconditions.IsNotNullOrEmpty(id, "Id is a required field for LogDiagnosticBlob");
            Preconditions.IsNotNullOrEmpty(category, "Category is a required field for LogDiagnosticBlob");
            VerifyEventTypeIsNull(properties);

            if (LoggingEnabled)
            {
                Record eventRecord = this.BuildBlobMetadataEvent(id, category, uri, description, startTime, endTime, blobSize, properties);

                LogEventRecord(eventRecord, _tenantToken);
            }
        }

        /// <summary>
        /// Set values to be appended to all events
        /// </summary>
        /// <param name="key">the key</param>
        /// <param name="value">the value</param>
        /// <param name="piiKind">the PII kind corresponding to the value</param>
        public void SetContext(string key, string value, PiiType piiKind = PiiType.None)
        {
            // Stored on this logger only. CreateEventRecord merges the value into every later
            // event from this logger.
            this.CustomProperties.SetProperty(key, value, piiKind);
        }

        /// <summary>
        /// Set int64 to be appended to all events
        /// </summary>
        /// <param name="key">the key</param>
        /// <param name="value">the value</param>
        public void SetContext(string key, long value)
        {
            this.CustomProperties.SetProperty(key, value);
        }

        /// <summary>
        /// Set double to be appended to all events
        /// </summary>
        /// <param name="key">the key</param>
        /// <param name="value">the value</param>
        public void SetContext(string key, double value)
        {
            this.CustomProperties.SetProperty(key, value);
        }

        /// <summary>
        /// Set DateTimeOffset to be appended to all events
        /// </summary>
        /// <param name="key">the key</param>
        /// <param name="value">the value</param>
        internal void SetContext(string key, DateTimeOffset value)
        {
            this.CustomProperties.SetProperty(key, value);
        }

        /// <summary>
        /// Set context properties for the logger. Only accepts String type
        /// </summary>
        /// <param name="properties">The key-value pair of properties to be appended to all events</param>
        public void SetContext(IDictionary<string, string> properties)
        {
            // Each entry is stored as a string with PiiType.None. A null dictionary throws when
            // the foreach starts enumerating it.
            foreach (KeyValuePair<string, string> entry in properties)
            {
                this.SetContext(entry.Key, entry.Value, PiiType.None);
            }
        }

        /// <summary>
        /// Order matters: subscribers of SampledMetricEventRecordCreated see the finished record
        /// before the sink gets it.
        /// </summary>
        private void LogEventRecord(Record eventRecord, string tenantToken = null)
        {
            GenerateAppropriateEvent(eventRecord);
            this._recordSink.SendRecord(eventRecord, tenantToken);
        }

        /// <summary>
        /// Common base of every event. It sets the lowercased name, source, UTC time, per-tenant
        /// init id and sequence, SDK version, cloud service info, merged context properties and
        /// user overrides. Build methods add their own fields after it returns.
        /// </summary>
        private Record CreateEventRecord(string eventName, EventProperties properties = null, CloudServiceData cloudServiceInfo = null)
        {
            Preconditions.IsNotNullOrEmpty(eventName, "eventName should be specified");

            // Property bags with entries and no explicit EventType must be named. Empty bags or
            // bags with an EventType skip this check.
            if (properties != null && properties.Properties.Count > 0 && properties.EventType == null)
            {
                Preconditions.IsNotNullOrEmpty(properties.Name, "Please specify a Name for your EventProperties");
            }

            // Names are lowercased, so "SampledMetric" becomes "sampledmetric".
            // GenerateAppropriateEvent compares against that lowercase form.
            eventName = eventName.ToLowerInvariant();

            Record record = new Record(eventName, eventName);
            record.Extension.Add("EventInfo.Source", Source);
            record.Extension.Add("EventInfo.Name", eventName);
            // The "o" round-trip format in invariant culture gives ISO 8601 UTC text. A user
            // Timestamp may replace it later in UpdateWithUserOverrides.
            record.Extension.Add("EventInfo.Time", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            // GetOrAdd keeps the first GUID stored for a tenant token, so every event for that
            // token, from any logger, carries the same init id. When _tenantToken is null, the
            // settings' token is used, so settings must exist in that case.
            record.Extension.Add("EventInfo.InitId", InternalLogManager.TenantTokenInitId.GetOrAdd(this._tenantToken ?? this._settings.TenantToken, Guid.NewGuid().ToString()));
            // AddOrUpdate stores 1 for a token it has not seen and otherwise adds one. Three
            // events for one token get sequence "1", "2" and "3", shared across all loggers using
            // that token.
            record.Extension.Add("EventInfo.Sequence", InternalLogManager.TenantTokenSequence.AddOrUpdate(this._tenantToken ?? this._settings.TenantToken, 1, (id, count) => count + 1).ToString());
            record.Extension.Add("EventInfo.SdkVersion", this._sdkNameAndVersion);

            // Cloud service info is chosen by precedence: an explicit argument first, then this
            // logger's semantic context, then the process-wide one. At most one source is written.
            if (cloudServiceInfo != null)
            {
                AppendCloudServiceInfo(record, cloudServiceInfo);
            }
            else if (this._semanticContext.CloudServiceInfo != null)
            {
                AppendCloudServiceInfo(record, this._semanticContext.CloudServiceInfo);
            }
            else if (((SemanticContext)InternalLogManager.SemanticContext).CloudServiceInfo != null)
            {
                AppendCloudServiceInfo(record, ((SemanticContext)InternalLogManager.SemanticContext).CloudServiceInfo);
            }

            // Context properties are merged into the caller's own EventProperties object when one
            // was passed. A new object is created only when the caller passed null.
            if (CustomProperties.Properties.Count > 0)
            {
                properties = properties ?? new EventProperties();
                properties.Merge(this.CustomProperties);
            }

            // Process-wide context is merged after this logger's context.
            if (InternalLogManager.CustomProperties.Properties.Count > 0)
            {
                properties = properties ?? new EventProperties();
                properties.Merge(InternalLogManager.CustomProperties);
            }

            //append custom properties
            if (properties != null)
            {
                AppendPropertyBag(record, properties);
                // Overrides run after the bag is appended, so the user's Name, EventType and
                // Timestamp win over the defaults set above.
                UpdateWithUserOverrides(record, properties);
            }

            return record;
        }

        /// <summary>
        /// Appends PropertyBag to record
        /// </summary>
        private void AppendPropertyBag(Record record, EventProperties properties)
        {
            // Keys listed in PiiProperties go through AddPII with their PII kind. All other keys
            // are copied into Extension as plain strings.
            foreach (KeyValuePair<string, string> entry in properties.Properties)
            {
                // pass PIIKind along with the property
                if (properties.PiiProperties.ContainsKey(entry.Key))
                {
                    // PiiType values are cast straight to PIIKind, which relies on the two enums
                    // having matching numeric values.
                    record.AddPII(entry.Key, entry.Value, (PIIKind)(properties.PiiProperties[entry.Key]));
                }
                else
                {
                    record.Extension.Add(entry.Key, entry.Value);
                }
            }
        }

        /// <summary>
        /// Appends cloud service info to record
        /// </summary>
        private void AppendCloudServiceInfo(Record record, CloudServiceData data)
        {
            // The service, role, role instance and deployment id are always written, even when
            // null or empty. The remaining three fields are written only when non-empty.
            record.Extension.Add("CloudServiceInfo.ServiceName", data.ServiceName);
            record.Extension.Add("CloudServiceInfo.RoleName", data.RoleName);
            record.Extension.Add("CloudServiceInfo.RoleInstanceName", data.RoleInstanceName);

            record.Extension.Add("CloudServiceInfo.DeploymentId", data.DeploymentId);

            if (!string.IsNullOrEmpty(data.DeploymentEnvironment))
            {
                record.Extension.Add("CloudServiceInfo.DeploymentEnvironment", data.DeploymentEnvironment);
            }

            if (!string.IsNullOrEmpty(data.RoleLocation))
            {
                record.Extension.Add("CloudServiceInfo.RoleLocation", data.RoleLocation);
            }

            if (!string.IsNullOrEmpty(data.RoleVersion))
            {
                record.Extension.Add("CloudServiceInfo.RoleVersion", data.RoleVersion);
            }
        }

        /// <summary>
        /// Size and the optional times are added only when present. The times use the same
        /// invariant "o" format as EventInfo.Time.
        /// </summary>
        internal Record BuildBlobMetadataEvent(string id, string category, string location, string description, DateTime? startTime, DateTime? endTime, ulong? blobSize, EventProperties properties)
        {
            Record eventRecord = CreateEventRecord("BlobMetadata", properties);
            eventRecord.Extension.Add("BlobMetadata.Id", id);
            eventRecord.Extension.Add("BlobMetadata.Category", category);
            if (blobSize != null)
            {
                // ulong.ToString with no arguments formats with the current culture.
                eventRecord.Extension.Add("BlobMetadata.Size", blobSize.Value.ToString());
            }

            if (!string.IsNullOrEmpty(location))
            {
                eventRecord.Extension.Add("BlobMetadata.Uri", location);
            }
            if (!string.IsNullOrEmpty(description))
            {
                eventRecord.Extension.Add("BlobMetadata.Description", description);
            }
            if (startTime != null)
            {
                eventRecord.Extension.Add("BlobMetadata.StartTime", startTime.Value.ToString("o", CultureInfo.InvariantCulture));
            }
            if (endTime != null)
            {
                eventRecord.Extension.Add("BlobMetadata.EndTime", endTime.Value.ToString("o", CultureInfo.InvariantCulture));
            }

            return eventRecord;
        }

        /// <summary>
        /// The cloudServiceInfo parameter, when given, takes precedence over both semantic contexts
        /// inside CreateEventRecord. LogSampledMetric does not pass it.
        /// </summary>
        private Record BuildSampledMetricEvent(string name, double value, string objectClass = null, string objectId = null, string instanceName = null,
            string units = null, EventProperties properties = null, CloudServiceData cloudServiceInfo = null)
        {
            Record eventRecord = CreateEventRecord("SampledMetric", properties, cloudServiceInfo);
            eventRecord.Extension.Add("SampledMetric.Name", name);
            // double.ToString() uses the current culture, so the decimal separator can vary by
            // machine, e.g. 1.5 may become "1,5".
            eventRecord.Extension.Add("SampledMetric.Value", value.ToString());
            if (!string.IsNullOrEmpty(objectClass))
            {
                eventRecord.Extension.Add("SampledMetric.ObjectClass", objectClass);
            }
            if (!string.IsNullOrEmpty(objectId))
            {
                eventRecord.Extension.Add("SampledMetric.ObjectId", objectId);
            }
            if (!string.IsNullOrEmpty(instanceName))
            {
                eventRecord.Extension.Add("SampledMetric.InstanceName", instanceName);
            }
            if (!string.IsNullOrEmpty(units))
            {
                eventRecord.Extension.Add("SampledMetric.Units", units);
            }

            return eventRecord;
        }

        /// <summary>
        /// Flattens AggregatedMetricData into string fields. Aggregates and Buckets each become one
        /// field per dictionary entry.
        /// </summary>
        private Record BuildAggregatedMetricEvent(AggregatedMetricData data, EventProperties properties = null, CloudServiceData cloudServiceInfo = null)
        {
            Record eventRecord = CreateEventRecord("AggregatedMetric", properties, cloudServiceInfo);
            eventRecord.Extension.Add("AggregatedMetric.Name", data.Name);
            eventRecord.Extension.Add("AggregatedMetric.Duration", data.Duration.ToString());
            eventRecord.Extension.Add("AggregatedMetric.Count", data.Count.ToString());
            if (!string.IsNullOrEmpty(data.ObjectClass))
            {
                eventRecord.Extension.Add("AggregatedMetric.ObjectClass", data.ObjectClass);
            }
            if (!string.IsNullOrEmpty(data.ObjectId))
            {
                eventRecord.Extension.Add("AggregatedMetric.ObjectId", data.ObjectId);
            }
            if (!string.IsNullOrEmpty(data.InstanceName))
            {
                eventRecord.Extension.Add("AggregatedMetric.InstanceName", data.InstanceName);
            }
            if (data.Aggregates != null)
            {
                const string aggregatesPrefix = "AggregatedMetric.Aggregates.";
                // Each aggregate becomes "AggregatedMetric.Aggregates.<enum name>", because
                // concatenating the enum uses its name.
                foreach (KeyValuePair<AggregateType, double> entry in data.Aggregates)
                {
                    eventRecord.Extension.Add(aggregatesPrefix + entry.Key, entry.Value.ToString());
                }
            }
            if (data.Buckets != null)
            {
                const string bucketsPrefix = "AggregatedMetric.Buckets.";
                // Each bucket is keyed by its long bound. For example, an entry 100 → 7 becomes
                // "AggregatedMetric.Buckets.100" = "7".
                foreach (KeyValuePair<long, long> entry in data.Buckets)
                {
                    eventRecord.Extension.Add(bucketsPrefix + entry.Key, entry.Value.ToString());
                }
            }
            if (!string.IsNullOrEmpty(data.Units))
            {
                eventRecord.Extension.Add("AggregatedMetric.Units", data.Units);
            }

            return eventRecord;
        }

        private Record BuildOperationEvent(OperationData data, EventProperties properties = null)
        {
            Record eventRecord = CreateEventRecord("Operation", properties);
            eventRecord.Extension.Add("Operation.Name", data.Name);
            eventRecord.Extension.Add("Operation.Duration", data.Duration.ToString());
            if (!string.IsNullOrEmpty(data.ObjectClass))
            {
                eventRecord.Extension.Add("Operation.ObjectClass", data.ObjectClass);
            }
            if (!string.IsNullOrEmpty(data.ObjectId))
            {
                eventRecord.Extension.Add("Operation.ObjectId", data.ObjectId);
            }
            // ApiType and Result are always written, as their enum names.
            eventRecord.Extension.Add("Operation.ApiType", data.ApiType.ToString());
            eventRecord.Extension.Add("Operation.Result", data.Result.ToString());
            if (!string.IsNullOrEmpty(data.ResultSignature))
            {
                eventRecord.Extension.Add("Operation.ResultSignature", data.ResultSignature);
            }
            if (!string.IsNullOrEmpty(data.ResultDetail))
            {
                eventRecord.Extension.Add("Operation.ResultDetail", data.ResultDetail);
            }
            if (data.RetryAttempt != null)
            {
                eventRecord.Extension.Add("Operation.RetryAttempt", data.RetryAttempt.Value.ToString());
            }
            if (data.InputSize != null)
            {
                eventRecord.Extension.Add("Operation.InputSize", data.InputSize.Value.ToString());
            }
            if (data.OutputSize != null)
            {
                eventRecord.Extension.Add("Operation.OutputSize", data.OutputSize.Value.ToString());
            }
            if (!string.IsNullOrEmpty(data.Uri))
            {
                eventRecord.Extension.Add("Operation.Uri", data.Uri);
            }

            // Correlation ids come from the process-wide InternalLogManager semantic context, not
            // from this logger's own context.
            AppendCorrelationInfo(InternalLogManager.SemanticContext.CorrelationInfoContext, eventRecord);

            return eventRecord;

        }

        private Record BuildHealthStateEvent(string name, HealthResult value, string objectClass = null, string objectId = null, uint? score = null,
            HealthDimensionType dimension = HealthDimensionType.Unknown, string policyId = null, EventProperties properties = null)
        {
            Record eventRecord = CreateEventRecord("HealthState", properties);
            eventRecord.Extension.Add("HealthState.Name", name);
            // HealthResult is written by enum name. LogHealthState has already ruled out Unknown.
            eventRecord.Extension.Add("HealthState.Value", value.ToString());
            if (!string.IsNullOrEmpty(objectClass))
            {
                eventRecord.Extension.Add("HealthState.ObjectClass", objectClass);
            }
            if (!string.IsNullOrEmpty(objectId))
            {
                eventRecord.Extension.Add("HealthState.ObjectId", objectId);
            }
            if (score != null)
            {
                eventRecord.Extension.Add("HealthState.Score", score.Value.ToString());
            }
            // The dimension is always written, including the Unknown default.
            eventRecord.Extension.Add("HealthState.Dimension", dimension.ToString());
            if (!string.IsNullOrEmpty(policyId))
            {
                eventRecord.Extension.Add("HealthState.PolicyId", policyId);
            }

            return eventRecord;
        }

        private Record BuildAlertEvent(uint severity, string signature, string objectClass, string objectId, string category, string detail, string policyId, long? nextAlertTime, EventProperties properties)
        {
            Record eventRecord = CreateEventRecord("Alert", properties);
            // Severity is written as an unsigned decimal string, e.g. 3 becomes "3".
            eventRecord.Extension.Add("Alert.Severity", severity.ToString());
            eventRecord.Extension.Add("Alert.Signature", signature);
            if (!string.IsNullOrEmpty(objectClass))
            {
                eventRecord.Extension.Add("Alert.ObjectClass", objectClass);
            }
            if (!string.IsNullOrEmpty(objectId))
            {
                eventRecord.Extension.Add("Alert.ObjectId", objectId);
            }
            if (!string.IsNullOrEmpty(category))
            {
                eventRecord.Extension.Add("Alert.Category", category);
            }
            if (!string.IsNullOrEmpty(detail))
            {
                eventRecord.Extension.Add("Alert.Detail", detail);
            }
            if (!string.IsNullOrEmpty(policyId))
            {
                eventRecord.Extension.Add("Alert.PolicyId", policyId);
            }
            if (nextAlertTime != null)
            {
                eventRecord.Extension.Add("Alert.NextAlertTime", nextAlertTime.Value.ToString());
            }

            return eventRecord;
        }

        private Record BuildStateEvent(string name, string value, string objectClass, string objectId, long? timeToLive, bool isTransition,
            string transitionSignature, string transitionDetail, EventProperties properties)
        {
            Record eventRecord = CreateEventRecord("State", properties);
            eventRecord.Extension.Add("State.Name", name);
            eventRecord.Extension.Add("State.Value", value);
            // bool.ToString() gives "True" or "False".
            eventRecord.Extension.Add("State.IsTransition", isTransition.ToString());
            if (!string.IsNullOrEmpty(objectClass))
            {
                eventRecord.Extension.Add("State.ObjectClass", objectClass);
            }
            if (!string.IsNullOrEmpty(objectId))
            {
                eventRecord.Extension.Add("State.ObjectId", objectId);
            }
            if (!string.IsNullOrEmpty(transitionDetail))
            {
                eventRecord.Extension.Add("State.TransitionDetail", transitionDetail);
            }
            if (!string.IsNullOrEmpty(transitionSignature))
            {
                eventRecord.Extension.Add("State.TransitionSignature", transitionSignature);
            }
            if (timeToLive != null)
            {
                // timeToLive is written as its raw long value. No unit conversion happens here.
                eventRecord.Extension.Add("State.TimeToLive", timeToLive.Value.ToString());
            }

            return eventRecord;
        }
        
        private Record BuildFailureEvent(string signature, string detail, string category, string id, EventProperties properties)
        {
            // Signature and detail are always written, and LogFailure requires both to be
            // non-empty. Id and category are written only when non-empty.
            Record eventRecord = CreateEventRecord("Failure", properties);
            eventRecord.Extension.Add("Failure.Signature", signature);
            eventRecord.Extension.Add("Failure.Detail", detail);
            if (!string.IsNullOrEmpty(id))
            {
                eventRecord.Extension.Add("Failure.Id", id);
            }
            if (!string.IsNullOrEmpty(category))
            {
                eventRecord.Extension.Add("Failure.Category", category);
            }

            return eventRecord;
        }


        private Record BuildTraceEvent(TraceLevel level, string message, EventProperties properties)
        {
            Record eventRecord = CreateEventRecord("Trace", properties);
            eventRecord.Extension.Add("Trace.Level", level.ToString());
            eventRecord.Extension.Add("Trace.Message", message);
            
            // Like operation events, traces carry the process-wide correlation ids.
            AppendCorrelationInfo(InternalLogManager.SemanticContext.CorrelationInfoContext, eventRecord);

            return eventRecord;
        }

        /// <summary>
        /// Each id is added only when non-empty. A context with none of them set leaves the record
        /// unchanged. The parent operation id is stored under the shorter key
        /// CorrelationInfo.ParentId.
        /// </summary>
        private void AppendCorrelationInfo(ICorrelationInfoContext operationContext, Record eventRecord)
        {
            if (!string.IsNullOrEmpty(operationContext.TransactionId))
            {
                eventRecord.Extension.Add("CorrelationInfo.TransactionId", operationContext.TransactionId);
            }
            if (!string.IsNullOrEmpty(operationContext.OperationId))
            {
                eventRecord.Extension.Add("CorrelationInfo.OperationId", operationContext.OperationId);
            }
            if (!string.IsNullOrEmpty(operationContext.ParentOperationId))
            {
                eventRecord.Extension.Add("CorrelationInfo.ParentId", operationContext.ParentOperationId);
            }
        }

        /// <summary>
        /// Returns this logger's cloud service info as a plain name-to-value map. The logger's
        /// semantic context wins over the process-wide one, and the map is empty when neither has
        /// cloud service info.
        /// </summary>
        internal Dictionary<string, string> GetDimensionsFromCloudServiceInfo()
        {
            Dictionary<string, string> dimensions = new Dictionary<string, string>();

            if (this._semanticContext != null && this._semanticContext.CloudServiceInfo != null)
            {
                PopulateDimensionsFromCloudServiceData(dimensions, this._semanticContext.CloudServiceInfo);
            }
            else if (InternalLogManager.SemanticContext != null && ((SemanticContext)InternalLogManager.SemanticContext).CloudServiceInfo != null)
            {
                CloudServiceData data = ((SemanticContext)InternalLogManager.SemanticContext).CloudServiceInfo;
                PopulateDimensionsFromCloudServiceData(dimensions, data);
            }

            //filter out any empty or null values
            dimensions = dimensions.Where(kvp => !string.IsNullOrEmpty(kvp.Value)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            return dimensions;
        }

        /// <summary>
        /// Keys here have no "CloudServiceInfo." prefix, unlike the record fields written by
        /// AppendCloudServiceInfo.
        /// </summary>
        private void PopulateDimensionsFromCloudServiceData(Dictionary<string, string> dimensions, CloudServiceData data)
        {
            AddDimensionIfNotNullOrEmpty(dimensions, "ServiceName", data.ServiceName);
            AddDimensionIfNotNullOrEmpty(dimensions, "RoleName", data.RoleName);
            AddDimensionIfNotNullOrEmpty(dimensions, "RoleInstanceName", data.RoleInstanceName);

            AddDimensionIfNotNullOrEmpty(dimensions, "DeploymentId", data.DeploymentId);
            AddDimensionIfNotNullOrEmpty(dimensions, "DeploymentEnvironment", data.DeploymentEnvironment);
            AddDimensionIfNotNullOrEmpty(dimensions, "RoleLocation", data.RoleLocation);
            AddDimensionIfNotNullOrEmpty(dimensions, "RoleVersion", data.RoleVersion);
        }

        private static void AddDimensionIfNotNullOrEmpty(Dictionary<string, string> dimensions, string dimensionName, string dimensionValue)
        {
            // Null or empty values are skipped, so the dictionary only ever gains keys whose value
            // has content.
            if (!string.IsNullOrEmpty(dimensionValue))
            {
                dimensions.Add(dimensionName, dimensionValue);
            }

        }

        /// <summary>
        /// A null property bag is allowed. A non-null one must leave EventType unset.
        /// </summary>
        private static void VerifyEventTypeIsNull(EventProperties properties)
        {
            if (properties != null)
            {
                Preconditions.IsNull(properties.EventType, "eventType should not be provided");
            }
        }

        private void GenerateAppropriateEvent(Record eventRecord)
        {
            // Only records whose type is exactly "sampledmetric" raise the event. The sender is
            // null and the record itself is the argument.
            if (eventRecord.Type == "SampledMetric".ToLowerInvariant())
            {
                // The handler field starts as an empty delegate, so this call is safe even with no
                // subscribers.
                this.SampledMetricEventRecordCreated(null, eventRecord);
            }
        }

        /// <summary>
        /// Overrides the EventName, EventType, and Timestamp with user specified values if specified in EventProperties
        /// </summary>
        private void UpdateWithUserOverrides(Record eventRecord, EventProperties properties)
        {
            // The user's timestamp is converted to UTC, then written both as the "o" string and as
            // epoch milliseconds on the record.
            if (properties.Timestamp != null)
            {
                DateTime userTimestamp = properties.Timestamp.Value.ToUniversalTime();
                eventRecord.Extension["EventInfo.Time"] = userTimestamp.ToString("o", CultureInfo.InvariantCulture);
                eventRecord.Timestamp = userTimestamp.ToUniversalTime().ToEpochMillis();
            }

            // The indexer overwrites the EventInfo.Name key that CreateEventRecord already added.
            // The record's EventType is set to the same lowercased name.
            if (!string.IsNullOrEmpty((properties.Name)))
            {
                string eventName = properties.Name.ToLowerInvariant();
                eventRecord.Extension["EventInfo.Name"] = eventName;
                eventRecord.EventType = eventName;
            }

            // Only the record Type changes here. A lowercased EventType such as "Login" becomes
            // "login", and that type then decides whether GenerateAppropriateEvent fires.
            if (!string.IsNullOrEmpty(properties.EventType))
            {
                eventRecord.Type = properties.EventType.ToLowerInvariant();
            }
        }
    }
}
