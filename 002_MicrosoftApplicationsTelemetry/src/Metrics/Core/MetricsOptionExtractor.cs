/*
 * Uses reflection to read the MetricOptions attribute from the member that matches an enum value,
 * returning null when that member has no such attribute.
 */
using System;
using System.Reflection;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    static class MetricsOptionExtractor
    {
        public static MetricOptions ExtractMetricOptions<TEnum>(TEnum enumValue)
        {
            Type enumType = enumValue.GetType();

            Preconditions.IsTrue(enumType.IsEnum, "This is not enum");

            // Finds the enum member by the value's ToString name.
            MemberInfo[] enumMembers = enumType.GetMember(enumValue.ToString());

            object[] attributes = enumMembers[0].GetCustomAttributes(typeof(MetricOptions), false);

            // Only the first matching attribute is used, and inherited attributes are not
            // searched.
            return attributes.Length > 0 ? (MetricOptions)attributes[0] : null;
        }
    }
}
