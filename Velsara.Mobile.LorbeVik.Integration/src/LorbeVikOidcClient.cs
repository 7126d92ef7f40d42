/*
 * Registers OidcClient as a singleton that is built over the single LorbeVikOidcOptions instance.
 */
using IdentityModel.OidcClient;
using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration
{
	[StwDi.Singleton]
	internal sealed class LorbeVikOidcClient : OidcClient
	{
		public LorbeVikOidcClient(LorbeVikOidcOptions options)
			: base(options)
		{
		}
	}
}
