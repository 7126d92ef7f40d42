using Pohoda.Core.Constants;
using Pohoda.Core.Util;
using Velsara.DependencyInjection;

namespace Pohoda.Core.Extensions
{
	public static class ApplicationVersionTypeEnumExtensions
	{
		public static StwApplicationEnvironmentEnum GetStwVersion(this ApplicationVersionTypeEnum applicationVersionType)
		{
			// The locale picks the Czech or Slovak environment family; any version type without a
			// case falls back to Development in both.
			if (ApplicationLocale.IsCzech)
			{
				return applicationVersionType switch
				{
					ApplicationVersionTypeEnum.Test => StwApplicationEnvironmentEnum.TestCZE,
					ApplicationVersionTypeEnum.Production => StwApplicationEnvironmentEnum.ProductionCZE,
					ApplicationVersionTypeEnum.Beta => StwApplicationEnvironmentEnum.BetaCZE,
					_ => StwApplicationEnvironmentEnum.Development,
				};
			}
			else
			{
				return applicationVersionType switch
				{
					ApplicationVersionTypeEnum.Test => StwApplicationEnvironmentEnum.TestSVK,
					ApplicationVersionTypeEnum.Production => StwApplicationEnvironmentEnum.ProductionSVK,
					ApplicationVersionTypeEnum.Beta => StwApplicationEnvironmentEnum.BetaSVK,
					_ => StwApplicationEnvironmentEnum.Development,
				};
			}
		}
	}
}
