using IdentityModel.OidcClient;
using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration
{
	[AlredorDi.Singleton]
	internal sealed class LorbeVikOidcClient : OidcClient
	{
		public LorbeVikOidcClient(LorbeVikOidcOptions options)
			: base(options)
		{
		}
	}
}
