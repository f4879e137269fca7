using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Applications.Telemetry.DataModels;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.DataTags
{
    internal static class DataTagsHelper
    {
        /// <summary>
        /// Returns null for null input. Every PIITag, whether direct or wrapped, gets its argument
        /// position as its key; for example, one at index 2 gets "2". The keys are set now, before
        /// the returned sequence is enumerated.
        /// </summary>
        public static IEnumerable<IDataTag> FindTags(object[] argsToScan)
        {
            if (argsToScan != null)
            {
                for (int i = 0; i < argsToScan.Length; ++i)
                {
                    var obj = argsToScan[i];
                    var piiTag = obj as PIITag;
                    if (piiTag != null)
                    {
                        piiTag.UpdateKey(i.ToString());
                    }
                    else
                    {
                        var tagWrapper = obj as IDataTagWrapper;
                        piiTag = tagWrapper == null ? null : tagWrapper.DataTag as PIITag;
                        if (piiTag != null)
                        {
                            piiTag.UpdateKey(i.ToString());
                        }
                    }
                }
                
                // The LINQ here is deferred, so the array is scanned again on each enumeration.
                // Direct IDataTag items come first and wrapped tags after them, not in argument
                // order.
                IEnumerable<IDataTag> tags = argsToScan.OfType<IDataTagWrapper>().Select(x => x.DataTag);
                return argsToScan.OfType<IDataTag>().Concat(tags);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A null sequence does nothing, which matches the null that FindTags returns.
        /// </summary>
        public static void ApplyTags(IEnumerable<IDataTag> tags, Record record)
        {
            if (tags != null)
            {
                foreach (var tag in tags)
                {
                    tag.ApplyTo(record);
                }
            }
        }
    }

    /// <summary>
    /// This is a class to indicate the general type of any parameter that can be used to add key/value pair to Extension and Part B
    /// </summary>
    public class ExtensionTag : DictionaryBasedTag<string>
    {
        public ExtensionTag(string key, string value)
            : base(key, value, "Ext")
        {
        }

        /// <summary>
        /// The tag writes into the record's Extension dictionary.
        /// </summary>
        protected override Dictionary<string, string> ExtractExtensionDictionary(Record record)
        {
            return record.Extension;
        }
    }

    /// <summary>
    /// Transparent class for adding arbitrary String-valued key and Int64-valued key to Extension and Part B
    /// </summary>
    public static class Tag
    {
        /// <summary>
        /// This string with the right value PiiText can be used directly in place of actual value, to indicate that this is a Pii value.
        /// </summary>
        public const string PiiText = "PII not printed";

        public static ExtensionTag WithExt(string key, string value)
        {
            return new ExtensionTag(key, value);
        }

        public static ExtensionInt64Tag WithExtInt64(string key, Int64 value)
        {
            return new ExtensionInt64Tag(key, value);
        }

        public static ExtensionDoubleTag WithExtDouble(string key, double value)
        {
            return new ExtensionDoubleTag(key, value);
        }

        /// <summary>
        ///  Add common user properties as Part B fields for calling user
        /// </summary>
        public static UserTag WithTargetUser(string userName,
            string uiVersion = null,
            Pstn pstn = null,
            Endpoint endpoint = null,
            string email = null,
            Dictionary<string, string> userExtension = null)
        {
            // WithTargetUser and WithInitUser differ only in the UserType passed.
            return new UserTag(UserTag.UserType.Target,
                userName,
                uiVersion,
                pstn,
                endpoint,
                email,
                userExtension);
        }

        /// <summary>
        ///  Add common user properties as Part B fields for initiating user
        /// </summary>
        public static UserTag WithInitUser(string userName,
            string uiVersion = null,
            Pstn pstn = null,
            Endpoint endpoint = null,
            string email = null,
            Dictionary<string, string> userExtension = null)
        {
            return new UserTag(UserTag.UserType.Initiating,
                userName,
                uiVersion,
                pstn,
                endpoint,
                email,
                userExtension);
        }

        public static PstnTag WithPstn(string key, string pstnNumber)
        {
            return new PstnTag(key, pstnNumber);
        }

        public static ContextIdTag WithContexId(string key, string contextId)
        {
            return new ContextIdTag(key, contextId);
        }

        public static ConferenceTag WithConference(string conferenceUri, string domainName, string uriScheme)
        {
            return new ConferenceTag(conferenceUri, domainName, uriScheme);
        }

        public static ExceptionTag WithException(Exception exception, bool forceVerboseToString = false)
        {
            return new ExceptionTag(exception, forceVerboseToString);
        }

        public static PIITag WithPII(string piiContent, PIIKind piiKind)
        {
            return new PIITag(piiContent, piiKind);
        }
    }
}
