/*
 * Immutable data passed to OnLoginSuccess, pairing the OidcClient LoginResult with the tokens
 * taken from it.
 */
using IdentityModel.OidcClient;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
    public sealed class LorbeVikLoginResultContext
    {
        #region Properties

        public LoginResult Result { get; }
        /// <summary>
        /// The property is declared nullable, so readers must handle null even though the
        /// constructor parameter is non-nullable.
        /// </summary>
        public LorbeVikTokens? Tokens { get; }

        #endregion Properties

        #region Constructors

        public LorbeVikLoginResultContext(LoginResult result, LorbeVikTokens tokens)
        {
            Result = result;
            Tokens = tokens;
        }

        #endregion Constructors
    }
}
