/*
 * Each of these classes is a singleton that is registered only for the environments named in its
 * attribute flags, so a build resolves one identifier.
 */
using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration
{
	/// <summary>
	/// Each environment and country gets one identifier, appended to "Mph.WebApi.Mph." to form the
	/// ClientId, e.g. "DevMphCz" becomes "Mph.WebApi.Mph.DevMphCz".
	/// </summary>
	[StwDi.Singleton(StwApplicationEnvironmentEnum.Development | StwApplicationEnvironmentEnum.TestCz)]
	internal sealed class LorbeVikCzechTestClientIdentifier : ILorbeVikClientIdentifier
	{
		/// <summary>
		/// Development builds and Czech test builds both get this value.
		/// </summary>
		public string Identifier => "DevMphCz";
	}

	[StwDi.Singleton(StwApplicationEnvironmentEnum.TestSk)]
	internal sealed class LorbeVikSlovakTestClientIdentifier : ILorbeVikClientIdentifier
	{
		/// <summary>
		/// Becomes the ClientId "Mph.WebApi.Mph.DevMphSk" in LorbeVikOidcOptions.
		/// </summary>
		public string Identifier => "DevMphSk";
	}

	[StwDi.Singleton(StwApplicationEnvironmentEnum.BetaCz)]
	internal sealed class LorbeVikCzechBetaClientIdentifier : ILorbeVikClientIdentifier
	{
		public string Identifier => "BetaCz";
	}

	[StwDi.Singleton(StwApplicationEnvironmentEnum.ProductionCz)]
	internal sealed class LorbeVikCzechProductionClientIdentifier : ILorbeVikClientIdentifier
	{
		/// <summary>
		/// Becomes the ClientId "Mph.WebApi.Mph.ProdCz".
		/// </summary>
		public string Identifier => "ProdCz";
	}

	[StwDi.Singleton(StwApplicationEnvironmentEnum.ProductionSk)]
	internal sealed class LorbeVikSlovakProductionClientIdentifier : ILorbeVikClientIdentifier
	{
		public string Identifier => "ProdSk";
	}
}
