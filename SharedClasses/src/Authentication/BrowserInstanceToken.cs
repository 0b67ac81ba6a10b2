/*
 * Parses a browser instance token from its cookie text into user ID, instance ID and random part,
 * rejecting any malformed input with UnauthorizedAccessException, and rebuilds the same
 * underscore-joined text on demand.
 */
using System;

namespace SharedClasses.Authentication
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class BrowserInstanceToken : BaseAuthenticationToken
    {
        public BrowserInstanceToken(string browserInstanceTokenFromCookie, bool isLocalAccess, string userlanguage)
            : base(TokenType.BROWSER_INSTANCE_TOKEN, isLocalAccess)
        {
            if (string.IsNullOrEmpty(browserInstanceTokenFromCookie))
            {
                throw new UnauthorizedAccessException("BrowserInstanceToken is not valid!");
            }
            // A valid input such as IT_ plus 32 hex digits, _ , 32 hex digits, _ and 8 characters
            // is 77 characters and splits into exactly four parts; an underscore inside the random
            // part would make a fifth and fail.
            string[] parameters = browserInstanceTokenFromCookie.Split(new char[] { '_' }); //struct: IT_UserId_InstanceID_Random
            if (parameters.Length != 4 || parameters[0] != "IT" || parameters[1].Length != 32 || parameters[2].Length != 32 || parameters[3].Length != 8)
            {
                Logging.LogError("Tried to create Browser Instance Token from invalid string representation <{0}>.", browserInstanceTokenFromCookie);
                throw new UnauthorizedAccessException("BrowserInstanceToken is not valid!");
            }
            Guid userIDFromCookie;
            Guid instanceIDFromCookie;
            // The length checks only guarantee 32 characters, so TryParse still rejects non-hex
            // digits; only the structural failure above is logged.
            if (Guid.TryParse(parameters[1], out userIDFromCookie) && Guid.TryParse(parameters[2], out instanceIDFromCookie))
            {
                UserID = userIDFromCookie;
                InstanceID = instanceIDFromCookie;
                RandomValue = parameters[3];
                UserLanguage = userlanguage;
            }
            else
            {
                throw new UnauthorizedAccessException("BrowserInstanceToken is not valid!");
            }
        }

        /// <summary>
        /// Formats the BrowserInstanceToken to the Form IT_UserGuid_InstanceGuid_Random
        /// </summary>
        public override string StringRepresentation
        {
            get
            {
                // ToString("N") writes 32 lowercase hex digits without hyphens, matching the
                // lengths the constructor requires, so uppercase input comes back lowercase.
                return string.Join("_", "IT", UserID.ToString("N"), InstanceID.ToString("N"), RandomValue);
            }
        }
    }
}
