/*
 * Base for registration-number filters: a text search plus six sections for stock, item name,
 * registration number, expiration, amount and other options, all combined with && into the
 * emptiness and default checks. A warehouse section is exposed through
 * IWarehouseNavigationSupportAgendaFilterModel for navigation. It is left out of both checks, so a
 * warehouse choice does not change the computed status.
 */
using System.Runtime.Serialization;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public abstract class RegistrationNumberAgendaFilterModelBase : AgendaFilterModelBase, IWarehouseNavigationSupportAgendaFilterModel
    {
        /// <summary>
        /// Each new instance starts with an active search section, kept out of serialization where
        /// IgnoreDataMember is honored. The section takes part in both checks, so any searched text
        /// can make the filter non-empty.
        /// </summary>
        [IgnoreDataMember]
        public RegistrationNumberSearchedTextFilterSectionModel RegistrationNumberSearchedTextFilterSectionModel { get; set; } = new RegistrationNumberSearchedTextFilterSectionModel { IsActive = true };

        /// <summary>
        /// These sections have no initializers, so they must all be assigned before
        /// SetAgendaFilterStatus, because each check dereferences them.
        /// </summary>
        public StockedRegistrationNumberFilterSectionModel StockedRegistrationNumberFilterSectionModel { get; set; }

        public ItemTemplateNameForRegistrationNumberFilterSectionModel ItemTemplateNameForRegistrationNumberFilterSectionModel { get; set; }

        public RegistrationNumberForRegistrationNumberFilterSectionModel RegistrationNumberForRegistrationNumberFilterSectionModel { get; set; }

        public ExpirationFilterSectionModel ExpirationFilterSectionModel { get; set; }

        public AmountForRegistrationNumberFilterSectionModel AmountForRegistrationNumberFilterSectionModel { get; set; }

        public OtherOptionsForRegistrationNumberFilterSectionModel OtherOptionsForRegistrationNumberFilterSectionModel { get; set; }

        /// <summary>
        /// Returns the concrete warehouse section under the interface type. The attribute keeps
        /// this duplicate view out of serialization.
        /// </summary>
        [IgnoreDataMember]
        IWarehouseFilterSectionModel IWarehouseNavigationSupportAgendaFilterModel.WarehouseFilterSectionModel => WarehouseFilterSectionModel;

        public WarehouseRegistrationNumberFilterSectionModel WarehouseFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            return RegistrationNumberSearchedTextFilterSectionModel.IsDefault()
                && StockedRegistrationNumberFilterSectionModel.IsDefault()
                && ItemTemplateNameForRegistrationNumberFilterSectionModel.IsDefault()
                && RegistrationNumberForRegistrationNumberFilterSectionModel.IsDefault()
                && ExpirationFilterSectionModel.IsDefault()
                && AmountForRegistrationNumberFilterSectionModel.IsDefault()
                && OtherOptionsForRegistrationNumberFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return RegistrationNumberSearchedTextFilterSectionModel.IsEmpty()
                && StockedRegistrationNumberFilterSectionModel.IsEmpty()
                && ItemTemplateNameForRegistrationNumberFilterSectionModel.IsEmpty()
                && RegistrationNumberForRegistrationNumberFilterSectionModel.IsEmpty()
                && ExpirationFilterSectionModel.IsEmpty()
                && AmountForRegistrationNumberFilterSectionModel.IsEmpty()
                && OtherOptionsForRegistrationNumberFilterSectionModel.IsEmpty();
        }
    }
}
