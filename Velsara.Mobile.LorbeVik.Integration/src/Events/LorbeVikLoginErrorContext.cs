/*
 * Immutable data passed to OnLoginFailed, pairing the OidcClient LoginResult with an error
 * message.
 */
using IdentityModel.OidcClient;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
    public sealed class LorbeVikLoginErrorContext
    {
        #region Properties

        public LoginResult Result { get; }
        /// <summary>
        /// Set once in the constructor and stored as given; no null check is made.
        /// </summary>
        public string ErrorMessage { get; }

        #endregion Properties

        #region Constructors

        public LorbeVikLoginErrorContext(LoginResult result, string errorMessage)
        {
            Result = result;
            ErrorMessage = errorMessage;
        }

        #endregion Constructors
    }
}
