/*
 * Tags a record with a 64-bit integer extension. DictionaryBasedTag writes it into the record's
 * ExtensionInt64 dictionary under the ExtInt label, one value per key.
 */
using System.Collections.Generic;
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.DataTags
{
    public class ExtensionInt64Tag : DictionaryBasedTag<long>
    {
        public ExtensionInt64Tag(string key, long value)
            : base(key, value, "ExtInt")
        {
        }

        protected override Dictionary<string, long> ExtractExtensionDictionary(Record record)
        {
            return record.ExtensionInt64;
        }
    }
}
