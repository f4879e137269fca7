using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.DataTags
{
    /// <summary>
    /// Sets the conference of the record.
    /// </summary>
    public class ConferenceTag : IDataTag
    {
        private readonly Conference _conference;

        public ConferenceTag(string conferenceUri, string domainName, string uriScheme)
        {
            _conference = new Conference
            {
                ConferenceUri = conferenceUri,
                DomainName = domainName,
                UriScheme = uriScheme
            };
        }

        public void ApplyTo(Record record)
        {
            record.ConferenceComposite = _conference;
        }

        public override string ToString()
        {
            return "Conference(" + _conference.ConferenceUri + ")";
        }
    }
}
