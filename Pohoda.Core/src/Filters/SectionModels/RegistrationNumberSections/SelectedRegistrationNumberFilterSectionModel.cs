/*
 * Always default and empty; SelectedIds is a plain list, so editing it raises no notification or
 * recompute message.
 */
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionModels.RegistrationNumberSections
{
    public class SelectedRegistrationNumberFilterSectionModel : FilterSectionModelBase
    {
        public override bool IsDefault() => true;
        public override bool IsEmpty() => this.IsDefault();
        public List<Guid> SelectedIds { get; set; } = new List<Guid>();
    }
}
