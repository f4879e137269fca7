/*
 * Names the telemetry data model types and their field keys, and builds a set of tenant tokens.
 * Each nested ...Type class in DataModelType belongs to the top-level name of the same stem, and
 * each of its keys is that name, a dot and the field name. TenantTokens fills its set once, in its
 * static constructor, from its six token constants.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Applications.Telemetry.Constants
{
    /// <summary>
    /// Holds only constants and nested key classes, so no instance is ever needed.
    /// </summary>
    internal static class DataModelType
    {
        /// <summary>
        /// Top-level model name; AlertType below prefixes every key with it, so Severity becomes
        /// "Alert.Severity".
        /// </summary>
        internal const string Alert = "Alert";
        internal const string Audit = "Audit";

        /// <summary>
        /// Abstract and holding only constants, it groups keys under one name and cannot be
        /// instantiated.
        /// </summary>
        internal abstract class AlertType
        {
            internal const string Severity = "Alert.Severity";
            internal const string ObjectClass = "Alert.ObjectClass";
            internal const string ObjectId = "Alert.ObjectId";
            internal const string Category = "Alert.Category";
            internal const string Signature = "Alert.Signature";
            internal const string Detail = "Alert.Detail";
            internal const string PolicyId = "Alert.PolicyId";
            internal const string NextAlertTime = "Alert.NextAlertTime";
        }
        
        /// <summary>
        /// Audit shares Alert's Signature, Detail, ObjectClass, ObjectId and Category suffixes but
        /// has no Severity, PolicyId or NextAlertTime; the prefix keeps the full keys distinct, as
        /// in "Alert.Detail" and "Audit.Detail".
        /// </summary>
        internal abstract class AuditType
        {
            internal const string Signature = "Audit.Signature";
            internal const string Detail = "Audit.Detail";
            internal const string ObjectClass = "Audit.ObjectClass";
            internal const string ObjectId = "Audit.ObjectId";
            internal const string Category = "Audit.Category";
        }
       
        internal const string CloudServiceInfo = "CloudServiceInfo";

        /// <summary>
        /// Seven keys, one for each property of CloudServiceData with the same name, ServiceName
        /// through RoleLocation.
        /// </summary>
        internal abstract class CloudServiceInfoType
        {          
            internal const string DeploymentEnvironment = "CloudServiceInfo.DeploymentEnvironment";
            internal const string DeploymentId = "CloudServiceInfo.DeploymentId";
            internal const string RoleInstanceName = "CloudServiceInfo.RoleInstanceName";
            internal const string RoleLocation = "CloudServiceInfo.RoleLocation";
            internal const string RoleName = "CloudServiceInfo.RoleName";
            internal const string RoleVersion = "CloudServiceInfo.RoleVersion";
            internal const string ServiceName = "CloudServiceInfo.ServiceName";
        }

        internal const string CorrelationInfo = "CorrelationInfo";
        
        /// <summary>
        /// Three keys, each prefixed with CorrelationInfo and a dot, as with the other groups.
        /// </summary>
        internal abstract class CorrelationInfoType
        {
            internal const string TransactionId = "CorrelationInfo.TransactionId";
            internal const string ParentId = "CorrelationInfo.ParentId";
            internal const string OperationId = "CorrelationInfo.OperationId";         
        }

        internal const string Deployment = "Deployment";

        /// <summary>
        /// ChangeLists and Target appear only in this group; Category and Detail repeat suffixes
        /// used by Alert, Audit and Failure.
        /// </summary>
        internal abstract class DeploymentType
        {
            internal const string Category = "Deployment.Category";
            internal const string Detail = "Deployment.Detail";
            internal const string ChangeLists = "Deployment.ChangeLists";
            internal const string Target = "Deployment.Target";
        }

        internal const string BlobMetadata = "BlobMetadata";

        /// <summary>
        /// Seven keys; Id, Uri and Size are suffixes also used by Failure and Operation, made
        /// distinct by the "BlobMetadata." prefix.
        /// </summary>
        internal abstract class BlobMetadataType
        {
            internal const string Id = "BlobMetadata.Id";
            internal const string Category = "BlobMetadata.Category";
            internal const string Uri = "BlobMetadata.Uri";
            internal const string StartTime = "BlobMetadata.StartTime";
            internal const string EndTime = "BlobMetadata.EndTime";
            internal const string Description = "BlobMetadata.Description";
            internal const string Size = "BlobMetadata.Size";
        }

        internal const string EventInfo = "EventInfo";

        /// <summary>
        /// Six keys; Name and Time share suffixes with other groups but stay separate through the
        /// "EventInfo." prefix.
        /// </summary>
        internal abstract class EventInfoType
        {
            internal const string InitId = "EventInfo.InitId";
            internal const string Name = "EventInfo.Name";
            internal const string Sequence = "EventInfo.Sequence";
            internal const string Source = "EventInfo.Source";
            internal const string Time = "EventInfo.Time";
            internal const string SdkVersion = "EventInfo.SdkVersion";
        }

        internal const string Failure = "Failure";

        /// <summary>
        /// Four keys; Id is shared as a suffix with BlobMetadata, but the full keys "Failure.Id"
        /// and "BlobMetadata.Id" differ.
        /// </summary>
        internal abstract class FailureType
        {
            internal const string Category = "Failure.Category";
            internal const string Detail = "Failure.Detail";
            internal const string Id = "Failure.Id";
            internal const string Signature = "Failure.Signature";
        }

        internal const string Metering = "Metering";

        /// <summary>
        /// Six keys; Value and Units repeat suffixes of SampledMetric, distinguished by prefix.
        /// </summary>
        internal abstract class MeteringType
        {
            internal const string ObjectClass = "Metering.ObjectClass";
            internal const string ObjectId = "Metering.ObjectId";
            internal const string Name = "Metering.Name";
            internal const string CustomerId = "Metering.CustomerId";
            internal const string Value = "Metering.Value";
            internal const string Units = "Metering.Units";
        }

        /// <summary>
        /// SampledMetric's keys are declared further down in SampledMetricType, after Trace, while
        /// AggregatedMetric's follow here.
        /// </summary>
        internal const string SampledMetric = "SampledMetric";
        internal const string AggregatedMetric = "AggregatedMetric";

        /// <summary>
        /// Nine keys, one for each property of AggregatedMetricData with the same name, including
        /// the dictionary-valued Aggregates and Buckets.
        /// </summary>
        internal abstract class AggregatedMetricType
        {
            internal const string ObjectClass = "AggregatedMetric.ObjectClass";
            internal const string ObjectId = "AggregatedMetric.ObjectId";
            internal const string Name =  "AggregatedMetric.Name";
            internal const string InstanceName = "AggregatedMetric.InstanceName";
            internal const string Duration = "AggregatedMetric.Duration";
            internal const string Count = "AggregatedMetric.Count";
            internal const string Aggregates = "AggregatedMetric.Aggregates";
            internal const string Units = "AggregatedMetric.Units";
            internal const string Buckets = "AggregatedMetric.Buckets";
        }

        internal const string Operation = "Operation";

        /// <summary>
        /// Twelve keys, the largest group; Duration is a suffix shared with AggregatedMetric, the
        /// rest by prefix stay unique.
        /// </summary>
        internal abstract class OperationType
        {
            internal const string Name = "Operation.Name";
            internal const string Duration = "Operation.Duration";
            internal const string ObjectClass = "Operation.ObjectClass";
            internal const string ObjectId = "Operation.ObjectId";
            internal const string ApiType = "Operation.ApiType";
            internal const string Result = "Operation.Result";
            internal const string ResultSignature = "Operation.ResultSignature";
            internal const string ResultDetail = "Operation.ResultDetail";
            internal const string RetryAttempt = "Operation.RetryAttempt";
            internal const string InputSize = "Operation.InputSize";
            internal const string OutputSize = "Operation.OutputSize";
            internal const string Uri = "Operation.Uri";
        }

        internal const string HealthState = "HealthState";

        /// <summary>
        /// Seven keys; PolicyId also appears in AlertType, but "HealthState.PolicyId" and
        /// "Alert.PolicyId" are different strings.
        /// </summary>
        internal abstract class HealthStateType
        {
            internal const string Name = "HealthState.Name";
            internal const string Value = "HealthState.Value";
            internal const string ObjectClass = "HealthState.ObjectClass";
            internal const string ObjectId = "HealthState.ObjectId";
            internal const string Score = "HealthState.Score";
            internal const string Dimension = "HealthState.Dimension";
            internal const string PolicyId = "HealthState.PolicyId";
        }
        internal const string State = "State";

        /// <summary>
        /// Eight keys; Name, Value, ObjectClass and ObjectId match HealthState's suffixes, so the
        /// "State." prefix is what tells them apart.
        /// </summary>
        internal abstract class StateType
        {
            internal const string IsTransition = "State.IsTransition";
            internal const string Name = "State.Name";
            internal const string ObjectClass = "State.ObjectClass";
            internal const string ObjectId = "State.ObjectId";
            internal const string TimeToLive = "State.TimeToLive";
            internal const string TransitionDetail = "State.TransitionDetail";
            internal const string TransitionSignature = "State.TransitionSignature";
            internal const string Value = "State.Value";
        }

        internal const string Trace = "Trace";
        /// <summary>
        /// Three keys with the "Trace." prefix, following the same rule as the other groups.
        /// </summary>
        internal abstract class TraceType
        {
            internal const string Level = "Trace.Level";
            internal const string Message = "Trace.Message";
            internal const string StackTrace = "Trace.StackTrace";
        }

        /// <summary>
        /// Declared away from its SampledMetric name yet keeps the rule: every key begins with
        /// "SampledMetric.".
        /// </summary>
        internal abstract class SampledMetricType
        {
            internal const string Name = "SampledMetric.Name";
            internal const string Value = "SampledMetric.Value";
            internal const string ObjectClass = "SampledMetric.ObjectClass";
            internal const string ObjectId = "SampledMetric.ObjectId";
            internal const string InstanceName = "SampledMetric.InstanceName";
            internal const string Units = "SampledMetric.Units";
        }

        /// <summary>
        /// Custom has a model name but no nested key class, so no field keys are defined for it.
        /// </summary>
        internal const string Custom = "Custom";
    }

    /// <summary>
    /// Token constants in two groups of three, one group per Prod/Int suffix, each with Azure,
    /// Server and Desktop.
    /// </summary>
    internal static class TenantTokens
    {
        internal const string AzureASTProdTenantToken = "<AZURE_AST_PROD_TENANT_TOKEN>";
        internal const string ServerASTProdTenantToken = "<SERVER_AST_PROD_TENANT_TOKEN>";
        internal const string DesktopASTProdTenantToken = "<DESKTOP_AST_PROD_TENANT_TOKEN>";

        internal const string AzureASTIntTenantToken = "<AZURE_AST_INT_TENANT_TOKEN>";
        internal const string ServerASTIntTenantToken = "<SERVER_AST_INT_TENANT_TOKEN>";
        internal const string DesktopASTIntTenantToken = "<DESKTOP_AST_INT_TENANT_TOKEN>";

        /// <summary>
        /// Filled with all six constants by the static constructor; a Contains call on it tells
        /// whether a given token is one of them.
        /// </summary>
        internal static HashSet<string> ASTTenantTokensSet;

        /// <summary>
        /// Runs once, before the first access to ASTTenantTokensSet, so the set is already full at
        /// that point; reading the const fields alone does not trigger it.
        /// </summary>
        static TenantTokens()
        {
            ASTTenantTokensSet = new HashSet<string>();

            // First the three Prod tokens, then the three Int tokens below; as the six strings
            // differ, the set holds six entries.
            ASTTenantTokensSet.Add(AzureASTProdTenantToken);
            ASTTenantTokensSet.Add(ServerASTProdTenantToken);
            ASTTenantTokensSet.Add(DesktopASTProdTenantToken);

            ASTTenantTokensSet.Add(AzureASTIntTenantToken);
            ASTTenantTokensSet.Add(ServerASTIntTenantToken);
            ASTTenantTokensSet.Add(DesktopASTIntTenantToken);
        }
    }
}
