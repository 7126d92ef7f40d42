using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration
{
	/// <summary>
	/// Each environment and country gets one identifier, appended to "Mph.WebApi.Mph." to form the
	/// ClientId, e.g. "DevMphCz" becomes "Mph.WebApi.Mph.DevMphCz".
	/// </summary>
	[AlredorDi.Singleton(AlredorApplicationEnvironmentEnum.DevelopmentCz)]
	internal sealed class LorbeVikCzechTestClientIdentifier : ILorbeVikClientIdentifier
	{
		public string Identifier => "DevMphCz";
	}

	[AlredorDi.Singleton(AlredorApplicationEnvironmentEnum.DevelopmentSk)]
	internal sealed class LorbeVikSlovakTestClientIdentifier : ILorbeVikClientIdentifier
	{
		public string Identifier => "DevMphSk";
	}

	[AlredorDi.Singleton(AlredorApplicationEnvironmentEnum.BetaCz)]
	internal sealed class LorbeVikCzechBetaClientIdentifier : ILorbeVikClientIdentifier
	{
		public string Identifier => "BetaCz";
	}

	[AlredorDi.Singleton(AlredorApplicationEnvironmentEnum.ProductionCz)]
	internal sealed class LorbeVikCzechProductionClientIdentifier : ILorbeVikClientIdentifier
	{
		public string Identifier => "ProdCz";
	}

	[AlredorDi.Singleton(AlredorApplicationEnvironmentEnum.ProductionSk)]
	internal sealed class LorbeVikSlovakProductionClientIdentifier : ILorbeVikClientIdentifier
	{
		public string Identifier => "ProdSk";
	}
}
