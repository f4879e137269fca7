/*
 * Carries context shared by events: cloud service details and, only for the instance created at
 * LogManager level, a correlation context. SetCloudServiceInformation can succeed once. It fills
 * empty role and deployment fields from the settings' Identifiers, then validates and stores the
 * data.
 */
namespace Microsoft.Applications.Telemetry
{
    using Microsoft.Applications.Telemetry.Settings;
    using DataModels;
    using External;

    internal class SemanticContext : ISemanticContext
    {
        private readonly TelemetryManagerSettings _settings;
        private readonly bool _isAtLogManagerLevel = false;
        internal CloudServiceData CloudServiceInfo;

        public ICorrelationInfoContext CorrelationInfoContext
        {
            get
            {
                // Logger-level contexts throw on both get and set, so only the LogManager-level
                // instance exposes correlation.
                if (!_isAtLogManagerLevel)
                {
                    throw new System.NotImplementedException("CorrelationInfoContext not implemented at the Logger level.");
                }

                return _correlationInfoContext;
            }
            set
            {
                if (!_isAtLogManagerLevel)
                {
                    throw new System.NotImplementedException("CorrelationInfoContext not implemented at the Logger level.");
                }
                Preconditions.IsNotNull(value, "CorrelationInfoContext cannot be null.");
                _correlationInfoContext = value;
            }
        }

        internal SemanticContext(TelemetryManagerSettings settings, bool isAtLogManagerLevel = false)
        {
            this._settings = Preconditions.IsNotNull(settings, "Settings parameter must not be null.");
            this._isAtLogManagerLevel = isAtLogManagerLevel;
        }

        public void SetCloudServiceInformation(CloudServiceData cloudServiceData)
        {
            // A second call fails here because CloudServiceInfo is already set. If Validate
            // throws, the field stays null and the call can be made again.
            Preconditions.IsNull(CloudServiceInfo, "SetCloudServiceInformation should only be called once");

            // Filling runs first so that values taken from settings are in place when Validate
            // runs.
            this.PopulateAutoObtainedValuesFromAzureIfNeeded(cloudServiceData);
            cloudServiceData.Validate();
            CloudServiceInfo = cloudServiceData;
        }

        private void PopulateAutoObtainedValuesFromAzureIfNeeded(CloudServiceData cloudServiceData)
        {
            if (string.IsNullOrEmpty(cloudServiceData.RoleName))
            {
                // A missing key leaves the value null, so the field stays empty instead of
                // throwing. The keys differ from the field names; for example, RoleInstanceName
                // comes from RoleId.
                this._settings.Identifiers.TryGetValue("RoleName", out var roleName);
                cloudServiceData.RoleName = roleName;
            }

            if (string.IsNullOrEmpty(cloudServiceData.RoleInstanceName))
            {
                this._settings.Identifiers.TryGetValue("RoleId", out var roleInstanceName);
                cloudServiceData.RoleInstanceName = roleInstanceName;
            }

            if (string.IsNullOrEmpty(cloudServiceData.DeploymentId))
            {
                this._settings.Identifiers.TryGetValue("DeploymentId", out var deploymentId);
                cloudServiceData.DeploymentId = deploymentId;
            }
        }

        /// <summary>
        /// Every instance starts with a default CorrelationInfoContext, which the LogManager-level
        /// setter may replace with any non-null implementation.
        /// </summary>
        private ICorrelationInfoContext _correlationInfoContext = new CorrelationInfoContext();
    }
}
