/*
 * Narrows default to blank search text; the inherited IsEmpty follows through the virtual call,
 * and SearchedEntityId changes silently.
 */
using Velsara.Common.Extensions;
using System;

namespace Pohoda.Core.Filters.SectionModels.SearchFilterSections
{
    public class BusinessPartnerSearchFilterSectionModel : SearchedTextFilterSectionModel
    {
        public override bool IsDefault() => this.SearchedText.IsNullOrWhiteSpace();
        public Guid? SearchedEntityId { get; set; }
    }
}
