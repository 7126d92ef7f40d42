/*
 * Predicates on RegistrationNumberType: one tests for None, one for anything else, and two match
 * serial number or batch exactly.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Extensions
{
	public static class RegistrationNumberExtensions
	{
		#region Methods: Public 

		public static bool IsWithoutRegistrationNumber(this RegistrationNumberType type)
		{
			return type == RegistrationNumberType.None;
		}

		public static bool HasRegistrationNumber(this RegistrationNumberType type)
		{
			// Any value other than None counts as having a registration number, even if it is
			// neither serial number nor batch.
			return type != RegistrationNumberType.None;
		}

		public static bool IsSerialNumber(this RegistrationNumberType type)
		{
			return type == RegistrationNumberType.SerialNumber;
		}

		public static bool IsBatch(this RegistrationNumberType type)
		{
			return type == RegistrationNumberType.Batch;
		}
		#endregion
	}
}
