/*
 * Immutable data passed to OnRefreshTokenSuccess, pairing the OidcClient RefreshTokenResult with
 * the tokens built from it.
 */
using IdentityModel.OidcClient.Results;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
    public sealed class LorbeVikRefreshTokenContext
    {
        #region Properties

        public RefreshTokenResult Result { get; }
        /// <summary>
        /// The property is non-nullable, unlike Tokens in the login result context.
        /// </summary>
        public LorbeVikTokens Tokens { get; }

        #endregion Properties

        #region Constructors

        public LorbeVikRefreshTokenContext(RefreshTokenResult result, LorbeVikTokens tokens)
        {
            Result = result;
            Tokens = tokens;
        }

        #endregion Constructors
    }
}
