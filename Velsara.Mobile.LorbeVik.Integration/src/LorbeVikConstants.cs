/*
 * Host names, authority URLs, claim names and the Bearer scheme shared across the integration.
 */
namespace Velsara.Mobile.LorbeVik.Integration
{
	public static class LorbeVikConstants
	{
		public static class Urls
		{
			public const string Development = "devhost.example";
			public const string Beta = "identity-beta.example";
			public const string Prod = "identity.example";
			public const string HttpsScheme = "https";
			/// <summary>
			/// Regular-expression style pattern matching any path under /connect/.
			/// </summary>
			public const string DataPathPattern = "/connect/.*";
			/// <summary>
			/// These are full authority URLs, unlike the bare hosts above, and the development one
			/// includes port 8085. They are static fields, not constants, so they can be reassigned
			/// at run time.
			/// </summary>
			public static string DevelopmentUrl = "https://devhost.example:8085";
			public static string BetaUrl = "https://identity-beta.example";
			public static string ProdUrl = "https://identity.example";
		}

		public static class ClaimTypes
		{
			/// <summary>
			/// OIDC claim names read into LorbeVikTokens.Id and Email; "sub" also becomes the
			/// storage key.
			/// </summary>
			public const string Id = "sub";
			public const string Email = "email";
		}

		public static class Schemes
		{
			public const string Bearer = "Bearer";
		}
	}
}
