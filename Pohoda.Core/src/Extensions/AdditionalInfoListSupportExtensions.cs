/*
 * Reads and extends the additional-info list held by any IAdditionalInfoListSupport object. The
 * readers accept a null holder or a null list and return false, null or an empty sequence instead
 * of throwing. Lookups by code return the first match in list order, and the typed overloads
 * narrow the items with OfType first. AddAdditionalInfo is the only writer and creates the list on
 * first use.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Pohoda.Core.DataTypes;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Extensions
{
	public static class AdditionalInfoListSupportExtensions
	{
		public static bool HasAnyAdditionalInfo([CanBeNull] this IAdditionalInfoListSupport additionalInfoListSupport)
		{
			return additionalInfoListSupport?.AdditionalInfoList?.Any() == true;
		}

		public static bool HasAdditionalInfoWithCode([CanBeNull] this IAdditionalInfoListSupport additionalInfoListSupport, string code)
		{
			// A null receiver gives false rather than an exception, because
			// GetFirstAdditionalInfoByCode handles the null holder.
			return additionalInfoListSupport.GetFirstAdditionalInfoByCode(code) != null;
		}

		[CanBeNull]
		public static Api.Core.SynchronizationInfo.IAdditionalInfoDto GetFirstAdditionalInfoByCode([CanBeNull] this IAdditionalInfoListSupport additionalInfoListSupport, string code)
		{
			if (additionalInfoListSupport == null)
			{
				return null;
			}

			var additionalInfoList = additionalInfoListSupport.AdditionalInfoList;
			if (additionalInfoList == null)
			{
				return null;
			}

			// Items pass through WhereNotNull before i.Code is read, and when codes repeat the
			// earliest entry wins.
			return additionalInfoList
				.WhereNotNull()
				.FirstOrDefault(i => i.Code == code);
		}

		[CanBeNull]
		public static TAdditionalInfo GetFirstAdditionalInfoByCode<TAdditionalInfo>([CanBeNull] this IAdditionalInfoListSupport additionalInfoListSupport, string code)
			where TAdditionalInfo : class, Api.Core.SynchronizationInfo.IAdditionalInfoDto
		{
			if (additionalInfoListSupport == null)
			{
				return null;
			}

			var additionalInfoList = additionalInfoListSupport.AdditionalInfoList;
			if (additionalInfoList == null)
			{
				return null;
			}

			// OfType also skips null entries and entries of other types, so an item with the right
			// code but the wrong type is not returned.
			return additionalInfoList
				.OfType<TAdditionalInfo>()
				.FirstOrDefault(i => i.Code == code);
		}

		public static IEnumerable<Api.Core.SynchronizationInfo.IAdditionalInfoDto> GetAdditionalInfos(this IAdditionalInfoListSupport additionalInfoListSupport)
		{
			return additionalInfoListSupport?.AdditionalInfoList?.WhereNotNull() ?? Enumerable.Empty<Api.Core.SynchronizationInfo.IAdditionalInfoDto>();
		}

		public static IEnumerable<TAdditionalInfo> GetAdditionalInfos<TAdditionalInfo>(this IAdditionalInfoListSupport additionalInfoListSupport)
		{
			return additionalInfoListSupport?.AdditionalInfoList?.OfType<TAdditionalInfo>() ?? Enumerable.Empty<TAdditionalInfo>();
		}

		[CanBeNull]
		public static TAdditionalInfo GetFirstAdditionalInfo<TAdditionalInfo>(this IAdditionalInfoListSupport additionalInfoListSupport)
			where TAdditionalInfo : class, Api.Core.SynchronizationInfo.IAdditionalInfoDto
		{
			// This has no code filter and yields the first item of the requested type, or null
			// when there is none.
			return additionalInfoListSupport.GetAdditionalInfos<TAdditionalInfo>().FirstOrDefault();
		}

		public static void AddAdditionalInfo(this IAdditionalInfoListSupport additionalInfoListSupport, Api.Core.SynchronizationInfo.IAdditionalInfoDto additionalInfo)
		{
			if (additionalInfoListSupport == null)
			{
				return;
			}

			// The list is created here on demand, so a holder that never got an item can keep a
			// null list, which the readers accept.
			if (additionalInfoListSupport.AdditionalInfoList == null)
			{
				additionalInfoListSupport.AdditionalInfoList = new Api.Core.SynchronizationInfo.AdditionalInfoListDto();
			}

			additionalInfoListSupport.AdditionalInfoList.Add(additionalInfo);
		}
	}
}
