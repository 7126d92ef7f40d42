using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration
{
	/// <summary>
	/// One authority URL provider is registered per environment; each class returns a constant from
	/// LorbeVikConstants.Urls, which LorbeVikOidcOptions reads as its initial Authority.
	/// </summary>
	[AlredorDi.Singleton(AlredorApplicationEnvironmentEnum.Development)]
	internal sealed class LorbeVikAuthorityUrlTestProvider : ILorbeVikAuthorityUrlProvider
	{
		public string Url => LorbeVikConstants.Urls.DevelopmentUrl;
	}

	[AlredorDi.Singleton(AlredorApplicationEnvironmentEnum.Production)]
	internal sealed class LorbeVikAuthorityUrlProductionProvider : ILorbeVikAuthorityUrlProvider
	{
		public string Url => LorbeVikConstants.Urls.ProdUrl;
	}

	[AlredorDi.Singleton(AlredorApplicationEnvironmentEnum.Beta)]
	internal sealed class LorbeVikAuthorityUrlBetaProvider : ILorbeVikAuthorityUrlProvider
	{
		public string Url => LorbeVikConstants.Urls.BetaUrl;
	}
}
