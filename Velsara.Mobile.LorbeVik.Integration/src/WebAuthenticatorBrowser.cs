using Velsara.DependencyInjection;
using Velsara.Mobile.LorbeVik.Integration.Logging;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;
using Xamarin.Essentials;

namespace Velsara.Mobile.LorbeVik.Integration
{
	[StwDi.Singleton]
	internal sealed class WebAuthenticatorBrowser : IBrowser
	{
		private readonly ILorbeVikCallbackUrisProvider lorbeVikCallbackUrisProvider;
		private readonly IBrowserChecker browserChecker;

		public WebAuthenticatorBrowser(ILorbeVikCallbackUrisProvider lorbeVikCallbackUrisProvider, IBrowserChecker browserChecker = null)
		{
			this.lorbeVikCallbackUrisProvider = lorbeVikCallbackUrisProvider;
			this.browserChecker = browserChecker;
		}

		/// <summary>
		/// Runs the OIDC browser step through Xamarin.Essentials WebAuthenticator; every exception
		/// becomes an UnknownError result.
		/// </summary>
		public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = new CancellationToken())
		{
			var webAuthenticatorOptions = new WebAuthenticatorOptions
			{
				Url = new Uri(options.StartUrl),
				CallbackUrl = new Uri(options.EndUrl),
				PrefersEphemeralWebBrowserSession = true // Indicates that the browser session will try to be ephemeral and not share cookies or a session with the browser
			};

			//Browser is not installed/improperly configured. Use fallback browser with mobile app URL scheme.
			if (browserChecker != null && !browserChecker.IsBrowserAvailable(options.StartUrl))
			{
				webAuthenticatorOptions.Url = new Uri(options.StartUrl.Replace("https://", $"{lorbeVikCallbackUrisProvider.FallbackScheme}://"));
			}

			try
			{
				return await Authenticate(webAuthenticatorOptions);
			}
			catch (Exception exception)
			{
				return new BrowserResult
				{
					ResultType = BrowserResultType.UnknownError,
					Error = exception.ToString()
				};
			}
		}

		/// <summary>
		/// This method calls Xamarin WebAuthenticator to authenticate via browser. Lower-level IdentityModel implementation does not work well in Android.
		/// Position is the same as before when this BrowserInvoker was used by LorbeVikConnector - LorbeVik package is directly referencing Xamarin.Essentials.
		/// Finally, it returns URL only as string => This response can be validated by result.Validate(...) method of LoginResult class
		/// because this method cannot be created via IdentityModel client.
		/// </summary>
		/// <param name="webAuthenticatorOptions"></param>
		/// <returns></returns>
		private static async Task<BrowserResult> Authenticate(WebAuthenticatorOptions webAuthenticatorOptions)
		{
			WebAuthenticatorResult result =
				await WebAuthenticator.AuthenticateAsync(webAuthenticatorOptions);
			string response = ToRawIdentityUrl(webAuthenticatorOptions.CallbackUrl.OriginalString, result);
			return new BrowserResult { Response = response };
		}

		private static string ToRawIdentityUrl(string redirectUrl, WebAuthenticatorResult result)
		{
			var values = result.Properties.Select(pair => pair.Key + "=" + pair.Value);
			var parameters = string.Join("&", values);
			return redirectUrl + "#" + parameters;
		}
	}
}
