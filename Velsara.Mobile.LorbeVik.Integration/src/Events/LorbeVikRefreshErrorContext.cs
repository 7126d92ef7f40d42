/*
 * Immutable data passed to OnRefreshTokenFailed, pairing the OidcClient RefreshTokenResult with an
 * error message.
 */
using IdentityModel.OidcClient.Results;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
    public sealed class LorbeVikRefreshErrorContext
    {
        #region Properties

        public RefreshTokenResult Result { get; }
        /// <summary>
        /// Set once in the constructor and stored as given; no null check is made.
        /// </summary>
        public string ErrorMessage { get; }

        #endregion Properties

        #region Constructors

        public LorbeVikRefreshErrorContext(RefreshTokenResult result, string errorMessage)
        {
            Result = result;
            ErrorMessage = errorMessage;
        }

        #endregion Constructors
    }
}
