using System.Collections.Generic;
using Velsara.Common.Licencing.Enums;

namespace Velsara.Common.Licencing.Models
{
	public class LicenceVerificationStatus
	{
		/// <summary>
		/// Failure result with no validity dates and no user limit; Year is kept so callers know
		/// which year was checked.
		/// </summary>
		public static LicenceVerificationStatus Error(int year, LicenceInfoStatusEnum status = LicenceInfoStatusEnum.None)
		{
			return new LicenceVerificationStatus
			{
				IsOk = false,
				Status = status,
				MphVariant = MphVariantEnum.None,
				PurchasedIcCount = 0,
				MaxUserCount = null,
				Year = year,
			};
		}

		public static LicenceVerificationStatus Success(LicenceInfoStatusEnum status, int year, System.DateTime validityEnd, System.DateTime effectiveValidityEnd, MphVariantEnum mphVariant, int purchasedIcCount, int? maxUserCount, LicenceOriginEnum licenceOrigin, List<string> micList)
		{
			return new LicenceVerificationStatus
			{
				IsOk = true,
				Status = status,
				ValidityEnd = validityEnd,
				EffectiveValidityEnd = effectiveValidityEnd,
				MphVariant = mphVariant,
				PurchasedIcCount = purchasedIcCount,
				MaxUserCount = maxUserCount == -1 ? null : maxUserCount,
				LicenceOrigin = licenceOrigin,
				Year = year,
				MicList = micList,
			};
		}

		public bool IsOk { get; set; }
		public LicenceInfoStatusEnum Status { get; set; }
		public System.DateTime? ValidityEnd { get; set; }
		public System.DateTime? EffectiveValidityEnd { get; set; }
		public MphVariantEnum MphVariant { get; set; }
		public int PurchasedIcCount { get; set; }
		public int? MaxUserCount { get; set; }
		public LicenceOriginEnum LicenceOrigin { get; set; }
		public List<string> MicList { get; set; }
		public int Year { get; set; }
	}
}
