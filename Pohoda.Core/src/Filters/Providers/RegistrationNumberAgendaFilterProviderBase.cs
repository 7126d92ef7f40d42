/*
 * Supplies default filter sections for registration number agendas, for any model derived from
 * RegistrationNumberAgendaFilterModelBase. CreateDefaultFilter gets the model from
 * AgendaFilterProviderBase, called with Unknown, then adds warehouse, stocked, item template name,
 * registration number, expiration, amount and other options sections, each only if still null.
 * Only the stocked section reads the caller's agendaType; everything else is the same for all
 * agenda types.
 */
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.Providers
{
    public abstract class RegistrationNumberAgendaFilterProviderBase<TRegistrationNumberAgendaFilterModel> : AgendaFilterProviderBase<TRegistrationNumberAgendaFilterModel> 
        where TRegistrationNumberAgendaFilterModel : RegistrationNumberAgendaFilterModelBase, new()
    {
        #region [PROTECTED]

        protected override TRegistrationNumberAgendaFilterModel CreateDefaultFilter(TRegistrationNumberAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var defaultFilter = base.CreateDefaultFilter(filter, FilterAgendaTypeEnum.Unknown);
            // False only for RegistrationNumberTransferForReceivedOrder; any other value, Unknown
            // included, gives true.
            var isStockedRegistrationNumberVisible = agendaType != FilterAgendaTypeEnum.RegistrationNumberTransferForReceivedOrder;
            
            if (defaultFilter.WarehouseFilterSectionModel is null)
            {
                defaultFilter.WarehouseFilterSectionModel = new WarehouseRegistrationNumberFilterSectionModel()
                {
                    IsActive = true,
                };
            }

            if (defaultFilter.StockedRegistrationNumberFilterSectionModel is null)
            {
                // The section starts active either way; the agenda type only decides
                // ShowStockedRegistrationNumber.
                defaultFilter.StockedRegistrationNumberFilterSectionModel = new StockedRegistrationNumberFilterSectionModel()
                {
                    IsActive = true,
                    ShowStockedRegistrationNumber = isStockedRegistrationNumberVisible
                };
            }

            if (defaultFilter.ItemTemplateNameForRegistrationNumberFilterSectionModel is null)
            {
                // No item template is preselected; text is empty and code, EAN and PLU searching
                // are on.
                defaultFilter.ItemTemplateNameForRegistrationNumberFilterSectionModel = new ItemTemplateNameForRegistrationNumberFilterSectionModel()
                {
                    IsActive = true,
                    ItemTemplateId = null,
                    Name = string.Empty,
                    Text = string.Empty,
                    ShouldSearchInCode = true,
                    ShouldSearchInEan = true,
                    ShouldSearchInPlu = true
                };
            }

            if (defaultFilter.RegistrationNumberForRegistrationNumberFilterSectionModel is null)
            {
                // Serial numbers and batches are ticked but IsWithoutRegistrationNumber starts
                // false, unlike the item template agenda's registration number section, which
                // ticks it. The supported types list is rebuilt from RegistrationNumberType
                // through EnumHelper each time this section is created.
                defaultFilter.RegistrationNumberForRegistrationNumberFilterSectionModel = new RegistrationNumberForRegistrationNumberFilterSectionModel()
                {
                    IsActive = true,
                    RegistrationNumber = string.Empty,
                    HasSerialNumber = true,
                    HasBatch = true,
                    IsWithoutRegistrationNumber = false,
                    SupportedRegistrationNumberTypes = EnumHelper.GetEnumValuesAsList<RegistrationNumberType>()
                };
            }

            if (defaultFilter.ExpirationFilterSectionModel is null)
            {
                // Expiration starts inactive with EmptyValue selected and its date part disabled,
                // although the range type is preset to CustomLimits with no dates.
                defaultFilter.ExpirationFilterSectionModel = new ExpirationFilterSectionModel()
                {
                    IsActive = false,
                    SelectedExpirationDate = ExpirationDateEnum.EmptyValue,
                    IsDateFromToPartEnabled = false,
                    DateFromToFilter = new DateFromToFilterComponentModel()
                    {
                        UseFullRange = false,
                        DateFrom = null,
                        DateTo = null,
                        SelectedDateRangeType = PredefinedFilterDateRangeEnum.CustomLimits,
                    }
                };
            }

            if (defaultFilter.AmountForRegistrationNumberFilterSectionModel is null)
            {
                // Amount starts active with both bounds null.
                defaultFilter.AmountForRegistrationNumberFilterSectionModel = new AmountForRegistrationNumberFilterSectionModel()
                {
                    IsActive = true,
                    AmountFrom = null,
                    AmountTo = null
                };
            }

            if (defaultFilter.OtherOptionsForRegistrationNumberFilterSectionModel is null)
            {
                // Other options starts inactive with quantity and measure unit unset, matching the
                // defaults of the item template transfer provider's other options section.
                defaultFilter.OtherOptionsForRegistrationNumberFilterSectionModel = new OtherOptionsForRegistrationNumberFilterSectionModel()
                {
                    IsActive = false,
                    Quantity = null,
                    MeasureUnit = null,
                };
            }

            return defaultFilter;
        }

        #endregion [PROTECTED]
    }
}
