using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration
{
	/// <summary>
	/// One authority URL provider is registered per environment; each class returns a constant from
	/// LorbeVikConstants.Urls, which LorbeVikOidcOptions reads as its initial Authority.
	/// </summary>
	[StwDi.Singleton(StwApplicationEnvironmentEnum.Development | StwApplicationEnvironmentEnum.Test)]
	internal sealed class LorbeVikAuthorityUrlTestProvider : ILorbeVikAuthorityUrlProvider
	{
		public string Url => LorbeVikConstants.Urls.DevelopmentUrl;
	}

	[StwDi.Singleton(StwApplicationEnvironmentEnum.Production)]
	internal sealed class LorbeVikAuthorityUrlProductionProvider : ILorbeVikAuthorityUrlProvider
	{
		public string Url => LorbeVikConstants.Urls.ProdUrl;
	}

	[StwDi.Singleton(StwApplicationEnvironmentEnum.Beta)]
	internal sealed class LorbeVikAuthorityUrlBetaProvider : ILorbeVikAuthorityUrlProvider
	{
		public string Url => LorbeVikConstants.Urls.BetaUrl;
	}
}
