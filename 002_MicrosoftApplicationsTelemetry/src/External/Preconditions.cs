using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Microsoft.Applications.Telemetry.External
{
    /// <summary>
    /// Argument and state checks. Each returns the checked value, so a setter can store the result.
    /// Messages are format strings filled from the trailing arguments.
    /// </summary>
    internal static class Preconditions
    {
        /// <summary>
        /// The tenant token format, for example
        /// "00000000000000000000000000000000-00000000-0000-0000-0000-000000000000-0000".
        /// </summary>
        private static readonly Regex TokenRule = new Regex(
            "^[0-9a-fA-F]{32}-[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}-[0-9a-fA-F]{4}$");
        private static readonly Regex SourceNameRule = new Regex("^[a-zA-Z0-9 _]+$");
        private static readonly Regex ExtensionKeyRule = new Regex("^[a-zA-Z0-9_.]+$");

        public static T IsNotNull<T>(this T value, string message, params object[] args)
        {
            if (value == null)
            {
                throw new ArgumentNullException(Format(message, args));
            }

            return value;
        }

        public static void IsTrue(this bool condition, string message, params object[] args)
        {
            if (!condition)
            {
                throw new InvalidOperationException(Format(message, args));
            }
        }

        public static void IsNull<T>(this T value, string message, params object[] args)
        {
            if (value != null)
            {
                throw new InvalidOperationException(Format(message, args));
            }
        }

        public static string IsNotNullOrEmpty(this string value, string message, params object[] args)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(Format(message, args));
            }

            return value;
        }

        /// <summary>
        /// Both bounds are inclusive.
        /// </summary>
        public static T IsInRange<T>(this T value, string name, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
            {
                throw new ArgumentOutOfRangeException(name, value, string.Format("{0} must be between {1} and {2}", name, min, max));
            }

            return value;
        }

        public static T IsNotNegative<T>(this T value, string name) where T : IComparable<T>
        {
            if (value.CompareTo(default(T)) < 0)
            {
                throw new ArgumentOutOfRangeException(name, value, name + " must not be negative");
            }

            return value;
        }

        public static void AreEqual<T>(T expected, T actual, string message, params object[] args)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual))
            {
                throw new InvalidOperationException(string.Format("{0} Expected: {1}, actual: {2}", Format(message, args), expected, actual));
            }
        }

        public static string IsValidToken(this string token, string message, params object[] args)
        {
            return Matches(token, TokenRule, message, args);
        }

        public static string IsValidSourceName(this string source, string message, params object[] args)
        {
            return Matches(source, SourceNameRule, message, args);
        }

        public static string IsValidRecordExtensionKey(this string key)
        {
            return Matches(key, ExtensionKeyRule, "The key ({0}) may hold only letters, digits, underscores and periods.", new object[] { key });
        }

        private static string Matches(string value, Regex rule, string message, object[] args)
        {
            if (value == null || !rule.IsMatch(value))
            {
                throw new ArgumentException(Format(message, args));
            }

            return value;
        }

        private static string Format(string message, object[] args)
        {
            return args == null || args.Length == 0 ? message : string.Format(message, args);
        }
    }
}
