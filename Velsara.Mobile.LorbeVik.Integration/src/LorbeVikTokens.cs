/*
 * Serializable bundle of one user's identity and OIDC tokens, whose Id also serves as its storage
 * cache key.
 */
using System;

namespace Velsara.Mobile.LorbeVik.Integration
{
	public sealed class LorbeVikTokens
	{
		public string Id { get; set; }
		public string Email { get; set; }

		public string AccessToken { get; set; }

		public string IdToken { get; set; }

		public string RefreshToken { get; set; }

		public DateTimeOffset AccessTokenExpiration { get; set; }

		public string GetCacheKey()
		{
			return Id;
		}
	}
}
