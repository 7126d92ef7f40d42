/*
 * Returns payment types sorted by name, ignoring case, through an async wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Util;

namespace Pohoda.Core.EntityService.Services
{
    public class PaymentTypeService : SyncableEntityServiceBase<PaymentType, PaymentTypeRepository>
    {
        private readonly IComparer<string> stringComparer;
        
        public PaymentTypeService()
        {
            // One comparer is created per service instance and reused for every sort.
            this.stringComparer = new IgnoreCaseStringComparer();
        }

        public Task<List<PaymentType>> GetOrderedPaymentTypesAsync(CancellationToken token = default)
        {
            return this.ExecuteAsync(GetOrderedPaymentTypes, token);
        }

        private List<PaymentType> GetOrderedPaymentTypes()
        {
            // The first ToList loads every payment type into memory, so the sort runs in LINQ to
            // Objects with the case-ignoring comparer rather than in the query.
            return this.Repository
                .GetQuery()
                .ToList()
                .OrderBy(pt => pt.Name, stringComparer)
                .ToList();
        }
    }
}
