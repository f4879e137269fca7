/*
 * Describes the cloud service that emits telemetry; the constructor requires the service name, and
 * Validate later requires role name, deployment id and role instance name.
 */
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry
{
    public class CloudServiceData
    {
        public CloudServiceData(string serviceName)
        {
            Preconditions.IsNotNullOrEmpty(serviceName, "ServiceName needs to be provided.");
            this.ServiceName = serviceName;
        }
        
        /// <summary>
        /// Setters are public but getters internal, so code outside this assembly can assign these
        /// values but not read them back.
        /// </summary>
        public string ServiceName { internal get; set; }

        public string RoleName { internal get; set; }

        public string DeploymentId { internal get; set; }

        public string RoleInstanceName { internal get; set; }

        public string DeploymentEnvironment { internal get; set; }

        public string RoleVersion { internal get; set; }

        public string RoleLocation { internal get; set; }

        /// <summary>
        /// ServiceName is checked only in the constructor, so a later empty assignment is not
        /// caught here; DeploymentEnvironment, RoleVersion and RoleLocation are optional.
        /// </summary>
        internal void Validate()
        {
            Preconditions.IsNotNullOrEmpty(this.RoleName, "RoleName needs to be provided in the CloudServiceData");
            Preconditions.IsNotNullOrEmpty(this.DeploymentId, "DeploymentId needs to be provided in the CloudServiceData");
            Preconditions.IsNotNullOrEmpty(this.RoleInstanceName, "RoleInstanceName needs to be provided in the CloudServiceData");
        }
    }
}
