/*
 * An empty subclass, so it behaves exactly like DateFromToFilterSectionModel.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class ReceivedInvoiceDeductionOrDeliveryDateFilterSectionModel : DateFromToFilterSectionModel
    {
    }
}
