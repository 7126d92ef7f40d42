/*
 * Holds the outcome of a licence check, built through two factories: Error marks failure with
 * zeroed counts and no user limit, and Success copies the checked licence's values into the
 * matching properties.
 */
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
			// ValidityEnd, EffectiveValidityEnd and MicList stay null and LicenceOrigin keeps its
			// default, so callers should check IsOk before reading them.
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

		public static LicenceVerificationStatus Success(LicenceInfoStatusEnum licenceInfoStatus, int decisiveYear, System.DateTime licenceValidFrom, System.DateTime licenceValidUntil, MphVariantEnum version, int licenceTransactions, int? messages, LicenceOriginEnum licenceOrigin, List<string> actualServicePackages)
		{
			// A messages value of -1 becomes a null MaxUserCount, the same null that Error sets;
			// any other value, such as 25, is kept unchanged.
			return new LicenceVerificationStatus
			{
				IsOk = true,
				Status = licenceInfoStatus,
				ValidityEnd = licenceValidFrom,
				EffectiveValidityEnd = licenceValidUntil,
				MphVariant = version,
				PurchasedIcCount = licenceTransactions,
				MaxUserCount = messages == -1 ? null : messages,
				LicenceOrigin = licenceOrigin,
				Year = decisiveYear,
				MicList = actualServicePackages,
			};
		}

		/// <summary>
		/// Only Success sets this true; Error and a bare new instance leave it false.
		/// </summary>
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
