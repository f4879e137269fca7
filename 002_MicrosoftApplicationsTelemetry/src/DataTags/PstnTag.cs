/*
 * Tags a record with a phone number wrapped in Pstn and stored in the record's
 * PstnNumbersComposite dictionary.
 */
using System.Collections.Generic;
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.DataTags
{
    public class PstnTag : DictionaryBasedTag<Pstn>
    {
        public PstnTag(string key, string pstnNumber) : base(key, new Pstn(pstnNumber), "Pstn")
        {
        }

        protected override Dictionary<string, Pstn> ExtractExtensionDictionary(Record record)
        {
            return record.PstnNumbersComposite;
        }

        /// <summary>
        /// Masks the number in ToString, which gives for example Pstn(home-&gt;PII not printed).
        /// </summary>
        protected override string ValueToString()
        {
            return "PII not printed";
        }
    }
}
