/*
 * Registration-number sections allow the text field to be edited only while serial numbers or
 * batches are checked. The flag is re-raised after the base handler runs, whenever either checkbox
 * changes. Derived sections override the visibility flag to show the "without" option, which is
 * hidden by default.
 */
using System.ComponentModel;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionViewModels;

public abstract class RegistrationNumberFilterSectionViewModelBase<TFilter> : FilterSectionViewModelBase<TFilter> where TFilter : RegistrationNumberFilterSectionModelBase
{
    public bool CanEditRegistrationNumberText => Filter.HasSerialNumber || Filter.HasBatch;

    public virtual bool IsWithoutRegistrationNumberVisible => false;

    protected override void FilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.FilterOnPropertyChanged(sender, e);

        if (e.PropertyName.In(nameof(Filter.HasSerialNumber), nameof(Filter.HasBatch)))
        {
            RaisePropertyChanged(() => CanEditRegistrationNumberText);
        }
    }
}
