using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Core.Filters.Interfaces
{
    /// <summary>
    /// The invoice type section of the issued invoice filter, resolved for the app's locale.
    /// </summary>
    public interface IIssuedInvoiceTypeFilterSectionViewModel : IFilterSectionWithToggleSupportViewModel
    {
    }
}
