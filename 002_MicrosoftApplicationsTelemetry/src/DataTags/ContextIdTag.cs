/*
 * Tags a record with a context id. DictionaryBasedTag writes the key and id into the record's
 * ContextIds dictionary under the CtxId label.
 */
using System.Collections.Generic;
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.DataTags
{
    public class ContextIdTag : DictionaryBasedTag<string>
    {
        public ContextIdTag(string key, string contextId) : base(key, contextId, "CtxId")
        {
        }

        protected override Dictionary<string, string> ExtractExtensionDictionary(Record record)
        {
            return record.ContextIds;
        }
    }
}
