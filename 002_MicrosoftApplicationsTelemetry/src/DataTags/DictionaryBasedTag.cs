/*
 * Holds one validated key and value and writes them into whichever Record dictionary a subclass
 * selects. ApplyTo asks the subclass for that dictionary, refuses a key that is already present,
 * and then stores the value. ToString renders the description, key and value, and ValueToString is
 * the hook a subclass overrides to hide the value.
 */
using System.Collections.Generic;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.DataTags
{
    public abstract class DictionaryBasedTag<TValue> : IDataTag
    {
        protected readonly string Key;
        protected readonly TValue Value;
        private readonly string _dataDescription;

        protected DictionaryBasedTag(string key, TValue value, string dataDescription)
        {

            _dataDescription = Preconditions.IsNotNull(dataDescription, "dataDescription mustn't be null");
            Key = Preconditions.IsNotNullOrEmpty(key, "Tag key must be neither null nor empty for {0}", _dataDescription);
            Value = Preconditions.IsNotNull(value, "Tag value mustn't be null for {0}", _dataDescription);
        }

        public void ApplyTo(Record record)
        {
            Dictionary<string, TValue> extensionDictionary = ExtractExtensionDictionary(record);
            // Each key can be set only once per dictionary, so a second tag with the same key
            // fails this check rather than overwriting the first.
            Preconditions.IsTrue(!extensionDictionary.ContainsKey(Key), "The data has been already tagged with key [{0}] for {1}", Key, _dataDescription);
            extensionDictionary[Key] = Value;
        }

        protected abstract Dictionary<string, TValue> ExtractExtensionDictionary(Record record);

        protected virtual string ValueToString()
        {
            return Value.ToString();
        }

        public override string ToString()
        {
            return string.Format("{0}({1}->{2})", _dataDescription, Key, ValueToString());
        }
    }
}
