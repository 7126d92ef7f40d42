/*
 * Loads the payments of a sale voucher from the repository and gives each one a display name taken
 * from the session's cached payment types. The public methods differ only in whether they query
 * the payments first or name a list the caller already has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories.Documents;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services.Documents
{
	public class SaleVoucherPaymentService : EntityServiceBase<SaleVoucherPayment, SaleVoucherPaymentRepository>
	{
		public async System.Threading.Tasks.Task<List<SaleVoucherPayment>> GetEntitiesBySaleVoucherAsync(
			Guid saleVoucherId,
			System.Threading.CancellationToken token = default)
		{
			return await ExecuteAsync(() => GetEntitiesBySaleVoucher(saleVoucherId), token);
		}

		public List<SaleVoucherPayment> GetEntitiesBySaleVoucher(Guid saleVoucherId)
		{
			var payments = Repository
				.GetQuery()
				.Where(x => x.SaleVoucherGuid == saleVoucherId).ToList();

			foreach (var payment in payments)
			{
				payment.Name = GetPaymentTypeName(payment.PaymentTypeGuid);
			}

			return payments;
		}

		public void FillSaleVoucherPaymentNames(List<SaleVoucherPayment> saleVoucherPayments)
		{
			saleVoucherPayments?.ForEach(x => { x.Name = GetPaymentTypeName(x.PaymentTypeGuid); });
		}

		public string GetPaymentTypeName(Guid? paymentTypeGuid)
		{
			// A missing payment type guid, or no cached payment types, gives an empty name instead
			// of a lookup.
			if (paymentTypeGuid.IsNullOrEmpty() ||
				App.Session.PaymentTypes.IsNullOrEmpty())
				return string.Empty;

			// If no cached payment type has this guid, the name is also an empty string, so Name
			// is never null.
			return App.Session.PaymentTypes.FirstOrDefault(x => x.Guid == paymentTypeGuid)?.Name ?? string.Empty;
		}
	}
}
