/*
 * Looks up accounting forms of payment that match both a payment type and a centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class AccountingFormOfPaymentRepository : SyncableEntityRepositoryBase<AccountingFormOfPayment>
    {
        public List<AccountingFormOfPayment> GetAccountingFormOfPayments(Guid? paymentTypeId, Guid? centreId)
        {
            // A row is returned only when both its payment type and centre ids match.
            return GetQuery().Where(x => x.PaymentTypeGuid == paymentTypeId && x.CentreGuid == centreId).ToList();
        }
    }
}
