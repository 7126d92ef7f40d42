/*
 * Binds the generic filter section view model base to its section model and adds nothing.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class AdvancePaymentFilterSectionViewModel : FilterSectionViewModelBase<AdvancePaymentFilterSectionModel>
    {     }
}
