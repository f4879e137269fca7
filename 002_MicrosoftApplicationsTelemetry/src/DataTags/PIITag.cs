/*
 * Attaches raw personal content to a record as a PII entry in PIIExtensions, with the O365 scrub
 * type and the caller's kind. The key is not a constructor argument, so UpdateKey sets it before
 * ApplyTo, as AddPII does. ToString never shows the content: it shows only the mask text, prefixed
 * by the key in braces once a key is set.
 */
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.DataTags
{
    public class PIITag : IDataTag
    {
        public const string PIIText = @"**PII**";

        private string _key;
        private readonly string _piiContent;
        private readonly PIIKind _kind;

        public PIITag(string piiContent, PIIKind kind)
        {
            _piiContent = piiContent;
            _kind = kind;
        }

        public void ApplyTo(Record record)
        {
            // The dictionary is created on first use. Dictionary.Add throws on a key already
            // present.
            if (record.PIIExtensions == null)
            {
                record.PIIExtensions = new System.Collections.Generic.Dictionary<string, DataModels.PII>();
            }
            record.PIIExtensions.Add(_key, GetPII());
        }

        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(_key))
            {
                return @"{" + _key + @"}" + PIIText;
            }
            return PIIText;
        }

        internal void UpdateKey(string key)
        {
            _key = key;
        }

        private PII GetPII()
        {
            return new PII
            {
                RawContent = _piiContent,
                ScrubType = PIIScrubber.O365,
                Kind = _kind
            };
        }
    }

    public static class PIIExtensionMethods
    {
        public static void AddPII(this Record record, string key, string pii, PIIKind piiKind)
        {
            PIITag tag = new PIITag(pii, piiKind);
            tag.UpdateKey(key);
            tag.ApplyTo(record);
        }
    }
}
