/*
 * Filters by a payment date range by pointing the shared date-range generator at the DatePayment
 * column.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class PaymentDateFromToFilterSectionSqlGenerator : DateFromToFilterSectionSqlGeneratorBase<PaymentDateFromToFilterSectionModel>
    {
        protected override string DatePropertyName => "DatePayment";
    }
}
