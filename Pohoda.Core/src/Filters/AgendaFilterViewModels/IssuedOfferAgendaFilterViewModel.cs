/*
 * Sets up the issued-offer filter screen on top of the document filter base with a plain document
 * summary. Initialization adds an offer-status section bound to FilterModel, and CreateFilters
 * lists it among the inherited sections in a fixed order. The inherited issued-date section gets a
 * different title. Validation rejects a filter with no status selected before it defers to the
 * base checks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Interfaces;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Util;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class IssuedOfferAgendaFilterViewModel : DocumentAgendaFilterViewModel<IssuedOfferAgendaFilterModel, IssuedOffer, DocumentFilterSummaryModel>
    {
        public IssuedOfferStatusFilterSectionViewModel IssuedOfferStatusFilterSectionViewModel { get; set; }

        /// <summary>
        /// Gives the inherited issued-date range section the liquidation-date title in place of the
        /// base title.
        /// </summary>
        protected override string GetIssuedDateFromToFilterSectionTitle()
        {
            return SharedStrings.LiqDate;
        }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            // The sections are appended after the base list in the order of these calls.
            var result = base.CreateFilters();

            result.Add(IssuedDateFromToFilterSectionViewModel);
            result.Add(AmountFromToFilterSectionViewModel);
            result.Add(IssuedOfferStatusFilterSectionViewModel);
            result.Add(BusinessPartnerSearchedTextFilterSectionViewModel);
            result.Add(TextFromToFilterSectionViewModel);
            result.Add(DocumentCenterAndActivityFilterSectionViewModel);
            result.Add(SynchronizationStatusFilterSectionViewModel);
            result.Add(DocumentFilterSummaryViewModel);

            return result;
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();

            // Rebinding keeps the status section on the status model of the current FilterModel.
            IssuedOfferStatusFilterSectionViewModel.Filter = FilterModel.IssuedOfferStatusFilterSectionModel;
        }

        protected override async Task InitializeFilterViewModel()
        {
            await base.InitializeFilterViewModel();

            // Built after the base initialization and bound directly to FilterModel's offer-status
            // section model.
            IssuedOfferStatusFilterSectionViewModel = new IssuedOfferStatusFilterSectionViewModel
            {
                Filter = FilterModel.IssuedOfferStatusFilterSectionModel,
                FilterTitle = SharedStrings.OfferStatus
            };
        }

        protected override CommonOperationResult CheckFilter(IssuedOfferAgendaFilterModel filterModel)
        {
            // Fails only when all seven status flags are false. A single true flag, such as
            // ShowRejected alone, lets the filter go on to the base checks.
            if (!filterModel.IssuedOfferStatusFilterSectionModel.ShowFinished &&
                !filterModel.IssuedOfferStatusFilterSectionModel.ShowPartiallyFinished &&
                !filterModel.IssuedOfferStatusFilterSectionModel.ShowPermanentDocument &&
                !filterModel.IssuedOfferStatusFilterSectionModel.ShowUnfinished &&
                !filterModel.IssuedOfferStatusFilterSectionModel.ShowUnfinishedAfterEndDate &&
                !filterModel.IssuedOfferStatusFilterSectionModel.ShowRejected &&
                !filterModel.IssuedOfferStatusFilterSectionModel.ShowSentForApproval)
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneOrderStatus);
            }

            return base.CheckFilter(filterModel);
        }
    }
}
