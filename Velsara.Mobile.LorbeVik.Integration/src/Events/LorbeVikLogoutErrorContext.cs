/*
 * Immutable data passed to OnLogoutFailed, pairing the OidcClient LogoutResult with an error
 * message.
 */
using IdentityModel.OidcClient;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
    public sealed class LorbeVikLogoutErrorContext
    {
        #region Properties

        public LogoutResult Result { get; }
        /// <summary>
        /// Set once in the constructor and stored as given; no null check is made.
        /// </summary>
        public string ErrorMessage { get; }

        #endregion Properties

        #region Constructors

        public LorbeVikLogoutErrorContext(LogoutResult result, string errorMessage)
        {
            Result = result;
            ErrorMessage = errorMessage;
        }

        #endregion Constructors
    }
}
