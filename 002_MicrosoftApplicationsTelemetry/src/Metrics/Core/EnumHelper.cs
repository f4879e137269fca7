using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    /// <summary>
    /// Provides additional helpers to work with enums unavailable in the .Net Framework.
    /// </summary>
    static class EnumHelper
    {
        /// <summary>
        /// Gets all values of generic TEnum enumeration.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        internal static IEnumerable<T> GetAllValues<T>()
            where T : struct, IConvertible
        {
            var enumType = typeof(T);
            // The struct and IConvertible constraints also admit non-enum types such as int, so
            // this runtime check is needed.
            Telemetry.External.Preconditions.IsTrue(enumType.IsEnum, "T must be an enumerated type");
            // Members that alias the same number each contribute that value once.
            return Enum.GetValues(enumType).Cast<T>();
        }
    }
}
