/*
 * Maps an application version type to the matching environment for the current locale, so the
 * result depends on both the argument and global locale state.
 */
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
				// Example: Beta under a Czech locale yields BetaCz.
				return applicationVersionType switch
				{
					ApplicationVersionTypeEnum.Test => StwApplicationEnvironmentEnum.TestCz,
					ApplicationVersionTypeEnum.Production => StwApplicationEnvironmentEnum.ProductionCz,
					ApplicationVersionTypeEnum.Beta => StwApplicationEnvironmentEnum.BetaCz,
					_ => StwApplicationEnvironmentEnum.Development,
				};
			}
			else
			{
				// Every locale that is not Czech lands here, so Production yields ProductionSk
				// even outside Slovakia.
				return applicationVersionType switch
				{
					ApplicationVersionTypeEnum.Test => StwApplicationEnvironmentEnum.TestSk,
					ApplicationVersionTypeEnum.Production => StwApplicationEnvironmentEnum.ProductionSk,
					ApplicationVersionTypeEnum.Beta => StwApplicationEnvironmentEnum.BetaSk,
					_ => StwApplicationEnvironmentEnum.Development,
				};
			}
		}
	}
}
