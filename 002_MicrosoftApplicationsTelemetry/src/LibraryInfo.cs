/*
 * Holds the library name and version, which keep their defaults until ToIdentifiers derives them
 * from the calling assembly and returns them as a dictionary.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Applications.Telemetry
{
    internal static class LibraryInfo
    {
        private static string _libraryName = "AST";
        private static string _libraryVersion = "Unknown";

        public static string LibraryVersion
        {
            get { return _libraryVersion; }
        }

        public static string LibraryName
        {
            get { return _libraryName; }
        }

        public static Dictionary<string, string> ToIdentifiers()
        {
            var assemblyName = Assembly.GetCallingAssembly().GetName().Name;
            // Keeps only the part after the last dot of the assembly name. For example, "A.B.Core"
            // becomes "AST-Core-C#".
            _libraryName = "AST-" + assemblyName.Substring(assemblyName.LastIndexOf('.')+1) + "-C#";
            _libraryVersion = Assembly.GetCallingAssembly().GetName().Version.ToString();
            return new Dictionary<string, string> { { "LibraryName", LibraryName }, { "LibraryVersion", LibraryVersion } };
        }
    }
}
