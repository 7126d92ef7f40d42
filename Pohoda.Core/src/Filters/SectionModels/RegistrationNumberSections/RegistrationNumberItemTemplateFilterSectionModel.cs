/*
 * Holds one item template Guid. The section always reports default and never empty, whatever the
 * Guid, yet changing the Guid still publishes a recompute message.
 */
using System;

namespace Pohoda.Core.Filters.SectionModels.RegistrationNumberSections
{
    public class RegistrationNumberItemTemplateFilterSectionModel : FilterSectionModelBase
    {
        private Guid itemTemplateId;
        public Guid ItemTemplateId
        {
            get => this.itemTemplateId;
            set
            {
                if (this.itemTemplateId == value)
                    return;
                this.itemTemplateId = value;
                this.RaisePropertyChanged(nameof(ItemTemplateId));
            }
        }

        public override bool IsDefault() => true;

        public override bool IsEmpty() => false;
    } 
}
