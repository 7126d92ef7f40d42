/*
 * Extends a filter section with an invoice flag and a filter check that returns a bool.
 */
namespace Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels
{
    public interface IIssuedInvoiceTypeFilterSectionModel : IFilterSectionModel
    {

        bool IsInvoice { get; set; }
       
        bool CheckFilter();
    }
}
