/*
 * Collects an event's properties as strings under validated keys, with an optional PII kind per
 * key kept in a second dictionary. Every SetProperty overload turns its value into a string with
 * the invariant culture and passes it to the string overload, which keeps the two dictionaries in
 * step. Merge copies in only keys this instance lacks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry
{
    public class EventProperties
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        /// <summary>
        /// Has an entry only for keys set with a PII kind other than None.
        /// </summary>
        private readonly Dictionary<string, PiiType> piiProperties = new Dictionary<string, PiiType>();

        public EventProperties()
        {
        }

        public EventProperties(string name)
        {
            Preconditions.IsNotNull(name, "name");
            Name = name;
        }

        /// <summary>
        /// Each pair goes through SetProperty, so every key is validated, a repeated key keeps its
        /// last value, and none is marked as PII.
        /// </summary>
        public EventProperties(string name, IEnumerable<KeyValuePair<string, string>> properties)
        {
            Preconditions.IsNotNull(properties,"properties");
            Preconditions.IsNotNull(name, "name");

            Name = name;

            foreach (var pair in properties)
            {
                this.SetProperty(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Returns the backing dictionary itself, so caller changes alter this instance.
        /// </summary>
        public Dictionary<string, string> Properties
        {
            get { return this.properties; }
        }

        internal Dictionary<string, PiiType> PiiProperties
        {
            get { return this.piiProperties; }
        }

        public DateTime? Timestamp { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Setting a key again with PiiType.None removes any earlier PII mark, so the latest call
        /// decides both value and kind.
        /// </summary>
        public void SetProperty(string key, string value, PiiType piiKind = PiiType.None)
        {
            Preconditions.IsValidRecordExtensionKey(key);

            this.properties[key] = value;
            
            if (piiKind != PiiType.None)
            {
                this.piiProperties[key] = piiKind;
            }
            else
            {
                this.piiProperties.Remove(key);
            }
        }

        public void SetProperty(string key, double value)
        {
            Preconditions.IsValidRecordExtensionKey(key);

            // Invariant culture keeps the decimal point fixed: 1.5 becomes "1.5" under any current
            // culture.
            SetProperty(key, value.ToString(CultureInfo.InvariantCulture), PiiType.None);
        }

        public void SetProperty(string key, long value)
        {
            Preconditions.IsValidRecordExtensionKey(key);

            SetProperty(key, value.ToString(CultureInfo.InvariantCulture), PiiType.None);
        }
        
        internal string EventType { get; set; }

        internal void SetProperty(string key, DateTimeOffset value)
        {
            Preconditions.IsValidRecordExtensionKey(key);

            // The "o" round-trip format writes the full date, time, fractional seconds and offset.
            SetProperty(key, value.ToString("o", CultureInfo.InvariantCulture), PiiType.None);
        }

        /// <summary>
        /// Existing keys win: with this {a:1} and other {a:2, b:3} the result is {a:1, b:3}, and
        /// b's PII kind comes along. Name, Timestamp and EventType are not merged.
        /// </summary>
        internal void Merge(EventProperties otherProperties)
        {
            foreach (var item in otherProperties.Properties)
            {
                if (!this.properties.ContainsKey(item.Key))
                {
                    this.properties.Add(item.Key, item.Value);
                    if (otherProperties.piiProperties.ContainsKey(item.Key))
                    {
                        this.piiProperties.Add(item.Key, otherProperties.piiProperties[item.Key]);
                    }                    
                }
            }
        }
    }
}
