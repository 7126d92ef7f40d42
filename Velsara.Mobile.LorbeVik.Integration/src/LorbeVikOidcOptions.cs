/*
 * Holds the OIDC client settings, built from the environment's authority URL and the app's client
 * identifier. UpdateByUrl can switch these settings at run time: it looks up the API host in the
 * table and replaces Authority, ClientId and the discovery authority.
 */
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging;
using Velsara.DependencyInjection;
using Velsara.Mobile.LorbeVik.Integration.Logging;
using System;
using System.Collections.Generic;

namespace Velsara.Mobile.LorbeVik.Integration
{
	[StwDi.Singleton]
	internal sealed class LorbeVikOidcOptions : OidcClientOptions, ILorbeVikAuthorityUpdater
	{
		private const string DefaultDevMphClientId = "Mph.WebApi.Mph.DevMphCz";
		private const string DevMphApiUrl = "devhost.example";

		/// <summary>
		/// Keys are the host, or host:port when the port is not the default. They are matched with
		/// the default case-sensitive string comparer.
		/// </summary>
		private static readonly Dictionary<string, (string clientId, string url)> ClientIdByApiUrl =
			new Dictionary<string, (string clientId, string url)>
			{
						{DevMphApiUrl, (DefaultDevMphClientId, LorbeVikConstants.Urls.DevelopmentUrl) },
						{ $"devhost.example:8088", ("Mph.WebApi.Mph.DevMphReleaseCz", LorbeVikConstants.Urls.DevelopmentUrl) },
						{ "preview-api.example", ("Mph.WebApi.Mph.BetaCz", LorbeVikConstants.Urls.BetaUrl) },
						{ "prod-api-1.example", ("Mph.WebApi.Mph.ProdCz", LorbeVikConstants.Urls.ProdUrl) },
						{ $"devhost.example:8099", ("Mph.WebApi.Mph.DevMphSk", LorbeVikConstants.Urls.DevelopmentUrl) },
						{ $"devhost.example:8098", ("Mph.WebApi.Mph.DevMphReleaseSk", LorbeVikConstants.Urls.DevelopmentUrl) },
						{ "prod-api-2.example", ("Mph.WebApi.Mph.ProdSk", LorbeVikConstants.Urls.ProdUrl) },
			};

		public LorbeVikOidcOptions(
			ILorbeVikAuthorityUrlProvider authorityUrlProvider,
			ILorbeVikClientIdentifier clientIdentifier,
			IBrowser browser,
			ILorbeVikCallbackUrisProvider callbackUrisProvider,
			AppCenterLoggerFactory loggerFactory)
		{
			Authority = authorityUrlProvider.Url;
			// E.g. identifier "DevMphCz" gives "Mph.WebApi.Mph.DevMphCz", the same form as the
			// client ids in the table.
			ClientId = $"Mph.WebApi.Mph.{clientIdentifier.Identifier}";
			ClientSecret = "<client-secret>";
			Scope = "Mph.WebApi.Access openid basic_profile"; // Openid service requestes (are mandatory) & also basic_profile
			RedirectUri = callbackUrisProvider.SignInCallbackScheme;
			PostLogoutRedirectUri = callbackUrisProvider.SignOutCallbackScheme;
			// No user-info call is made; the claims come from the identity token.
			LoadProfile = false;
			Browser = browser;
			LoggerFactory = loggerFactory;
		}

		public void UpdateByUrl(string url)
		{
			if (string.IsNullOrWhiteSpace(url))
			{
				return;
			}

			//Authority (in format host:port)
			var uri = new Uri(url);
			(string clientId, string url) valueTuple = GetClientIdAndUrlByApiUrl(uri.IsDefaultPort ? uri.Host : $"{uri.Host}:{uri.Port}");
			string clientId = valueTuple.clientId;
			string authority = valueTuple.url;

			// Together these make the client load discovery from the new authority instead of
			// reusing the previous provider's endpoints.
			RefreshDiscoveryDocumentForLogin = true;
			ProviderInformation = null;

			Policy.Discovery.Authority = authority;

			Authority = authority;

			//Change ClientId
			ClientId = clientId;
		}

		/// <summary>
		/// An exact match wins. Otherwise a key starting with the dev host, such as
		/// "devhost.example:9000", gets the default dev client, and any other key throws
		/// ArgumentException.
		/// </summary>
		private static (string clientId, string url) GetClientIdAndUrlByApiUrl(string key)
		{
			if (ClientIdByApiUrl.TryGetValue(key, out (string clientId, string url) data))
			{
				return data;
			}

			//Nonstrict by default configuration.
			if (key.StartsWith(DevMphApiUrl))
			{
				//Dev url => same (default) as above;
				return (DefaultDevMphClientId, LorbeVikConstants.Urls.DevelopmentUrl);
			}

			//Cannot determine clientId
			throw new ArgumentException($"Unknown API URL. Cannot determine {nameof(ClientId)} and LorbeVik URL", nameof(key));
		}
	}
}
