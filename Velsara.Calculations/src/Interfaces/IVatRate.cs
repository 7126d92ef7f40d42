using Velsara.Common.Constants.Enums;
using System;

namespace Velsara.Calculations.Interfaces
{
	public interface IVatRate
	{
		DateTime? ValidFrom { get; }

		DateTime? ValidTo { get; }

		VatRateTypeEnum VatRateType { get; }

		/// <summary>
		/// Percentage value, such as 21 for 21 percent; it is divided by 100 in calculations.
		/// </summary>
		decimal VatTariff { get; }

		/// <summary>
		/// Coeficient used to calculate tax amount from price with vat.
		/// </summary>
		decimal Coefficient { get; }
	}
}
