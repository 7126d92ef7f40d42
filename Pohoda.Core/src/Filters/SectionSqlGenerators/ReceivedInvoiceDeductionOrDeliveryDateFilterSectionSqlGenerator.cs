/*
 * Date-range section for received invoices whose only input is the column it filters, DateTax.
 */
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class ReceivedInvoiceDeductionOrDeliveryDateFilterSectionSqlGenerator : DateFromToFilterSectionSqlGeneratorBase<ReceivedInvoiceDeductionOrDeliveryDateFilterSectionModel>
    {
        protected override string DatePropertyName => "DateTax";
    }
}
