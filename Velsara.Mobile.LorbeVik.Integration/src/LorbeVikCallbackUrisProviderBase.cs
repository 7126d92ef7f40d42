using Velsara.Common.Util;
using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration
{
	public abstract class LorbeVikCallbackUrisProviderBase : ILorbeVikCallbackUrisProvider
	{
		public string SignInCallbackScheme => $"{CallbackUrl}://signin-oidc";

		public string SignOutCallbackScheme => $"{CallbackUrl}://signout-oidc";

		public abstract string CallbackUrl { get; }

		/// <summary>
		/// Scheme that replaces "https" in the start URL when no browser is available.
		/// </summary>
		public abstract string FallbackScheme { get; }
	}
}
