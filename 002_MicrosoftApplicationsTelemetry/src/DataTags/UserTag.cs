using System.Collections.Generic;
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.DataTags
{
    /// <summary>
    /// Sets a user on the record: the initiating user, or one more target user.
    /// </summary>
    public class UserTag : IDataTag
    {
        public enum UserType
        {
            Initiating,
            Target
        }

        private readonly UserType _userType;
        private readonly User _user;

        public UserTag(UserType userType, string userName, string uiVersion = null, Pstn pstn = null,
            Endpoint endpoint = null, string email = null, Dictionary<string, string> userExtension = null)
        {
            _userType = userType;
            _user = new User(userName)
            {
                UiVersion = uiVersion,
                Pstn = pstn,
                EndpointComposite = endpoint,
                Email = email
            };

            if (userExtension != null)
            {
                _user.UserExtension = userExtension;
            }
        }

        public void ApplyTo(Record record)
        {
            if (_userType == UserType.Initiating)
            {
                record.InitiatingUserComposite = _user;
            }
            else
            {
                record.TargetUsersComposite.Add(_user);
            }
        }

        public override string ToString()
        {
            // The user name is personal data, so it is not printed.
            return _userType + "User(" + Tag.PiiText + ")";
        }
    }
}
