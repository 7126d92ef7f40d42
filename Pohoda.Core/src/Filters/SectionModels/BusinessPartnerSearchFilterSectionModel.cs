/*
 * Adds an optional Guid of a chosen entity to the text search.
 */
using System;

namespace Pohoda.Core.Filters.SectionModels
{
    public class BusinessPartnerSearchFilterSectionModel:SearchedTextFilterSectionModel
    {
        public Guid? SearchedEntityId { get; set; }
    }
}
