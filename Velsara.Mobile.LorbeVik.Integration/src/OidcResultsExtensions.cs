/*
 * Maps OIDC login and refresh results onto LorbeVikTokens: a login builds a new object, and a
 * refresh updates an existing one.
 */
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Results;

namespace Velsara.Mobile.LorbeVik.Integration
{
	/// <summary>
	/// Turns OIDC results into LorbeVikTokens; Id and Email come from the login claims only.
	/// </summary>
	internal static class OidcResultsExtensions
	{
		/// <summary>
		/// Throws if the login claims lack sub or email, because FindFirst then returns null.
		/// </summary>
		public static LorbeVikTokens ToTokens(this LoginResult loginResult)
		{
			return new LorbeVikTokens
			{
				AccessToken = loginResult.AccessToken,
				IdToken = loginResult.IdentityToken,
				RefreshToken = loginResult.RefreshToken,
				AccessTokenExpiration = loginResult.AccessTokenExpiration,
				Id = loginResult.User.FindFirst(LorbeVikConstants.ClaimTypes.Id).Value,
				Email = loginResult.User.FindFirst(LorbeVikConstants.ClaimTypes.Email).Value,
			};
		}

		/// <summary>
		/// Mutates and returns the given object, keeping Id and Email, so any cached reference to
		/// it changes too.
		/// </summary>
		public static LorbeVikTokens ToTokens(this RefreshTokenResult refreshTokenResult, LorbeVikTokens tokens)
		{
			tokens.AccessToken = refreshTokenResult.AccessToken;
			tokens.IdToken = refreshTokenResult.IdentityToken;
			tokens.RefreshToken = refreshTokenResult.RefreshToken;
			tokens.AccessTokenExpiration = refreshTokenResult.AccessTokenExpiration;
			return tokens;
		}
	}
}
