/*
 * Tags a record with a double-valued extension. DictionaryBasedTag stores the key and value in the
 * record's ExtensionDouble dictionary under the ExtDouble label, one value per key.
 */
using System.Collections.Generic;
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.DataTags
{
    public class ExtensionDoubleTag : DictionaryBasedTag<double>
    {
        public ExtensionDoubleTag(string key, double value)
            : base(key, value, "ExtDouble")
        {
        }

        protected override Dictionary<string, double> ExtractExtensionDictionary(Record record)
        {
            return record.ExtensionDouble;
        }
    }
}
