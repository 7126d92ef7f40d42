/*
 * Loads accounting forms of payment filtered by an optional payment type and an optional centre.
 * The repository query runs through the base class's ExecuteAsync, so the caller gets an
 * awaitable, cancellable task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    public class AccountingFormOfPaymentService 
        : SyncableEntityServiceBase<AccountingFormOfPayment, AccountingFormOfPaymentRepository>
    {
        public Task<List<AccountingFormOfPayment>> GetAccountingFormOfPaymentsAsync(Guid? paymentTypeId, Guid? centreId, CancellationToken token = default)
        {
            return ExecuteAsync(() => Repository.GetAccountingFormOfPayments(paymentTypeId, centreId), token);
        }
    }
}
