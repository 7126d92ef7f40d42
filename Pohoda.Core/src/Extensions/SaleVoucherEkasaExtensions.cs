/*
 * Status checks on a SaleVoucherEkasa that accept null and return false for it; the first accepts
 * Printed only, the second Printed or Error.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Extensions
{
	public static class SaleVoucherEkasaExtensions
	{
		public static bool IsPrinted(this SaleVoucherEkasa saleVoucherEkasa)
		{
			return saleVoucherEkasa != null &&
				saleVoucherEkasa.Status == EkasaStatusEnum.Printed;
		}

		public static bool IsPrintedOrPrintedWithError(this SaleVoucherEkasa saleVoucherEkasa)
		{
			return saleVoucherEkasa != null &&
				   saleVoucherEkasa.Status.In(EkasaStatusEnum.Printed, EkasaStatusEnum.Error);
		}
	}
}
