/*
 * Maps the application locale to the matching StwApplicationLocaleEnum value. Only Czech and
 * Slovak map, and any other value throws an Exception naming the locale.
 */
using System;
using Pohoda.Core.Constants;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Extensions
{
	public static class ApplicationLocaleEnumExtensions
	{
		public static StwApplicationLocaleEnum ToStwEnum(this ApplicationLocaleEnum applicationLocale)
		{
			return applicationLocale switch
			{
				ApplicationLocaleEnum.Czech => StwApplicationLocaleEnum.Czech,
				ApplicationLocaleEnum.Slovak => StwApplicationLocaleEnum.Slovak,
				_ => throw new Exception($"Cannot map application locale {applicationLocale:G} to STW enum."),
			};
		}
	}
}
