/*
 * Sets up the item-template filter screen on the shared item-template base. Before the base
 * preparation runs, it records whether any item template comes from Ph. CreateFilters uses that
 * flag and the feature-detection switches to decide which sales, type, registration-number, stock
 * and blocked sections are listed. Five extra sections are created and bound to FilterModel,
 * rebound when the model changes, and checked for empty selections before the base validation
 * runs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Enums;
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
    public class ItemTemplateAgendaFilterViewModel : ItemTemplateAgendaFilterViewModelBase<ItemTemplateAgendaFilterModel>
    {
        /// <summary>
        /// Each of these five sections is created in InitializeFilterViewModel and bound to the
        /// section model of the same name on FilterModel.
        /// </summary>
        public SalesFilterSectionViewModel SalesFilterSectionViewModel { get; set; }
        public StockStatusFilterSectionViewModel StockStatusFilterSectionViewModel { get; set; }
        public BlockedItemTemplateFilterSectionViewModel BlockedItemTemplateFilterSectionViewModel { get; set; }
        public SalesOverviewFilterSectionViewModel SalesOverviewFilterSectionViewModel { get; set; }
        public RegistrationNumberFilterSectionViewModel RegistrationNumberFilterSectionViewModel { get; set; }

        protected override void PrepareWithoutNavigationParameters()
        {
            // Computed ahead of the base preparation; CreateFilters and the amount section read
            // this flag to decide what to show.
            HasSomeItemTemplateFromPh = ItemTemplateService.HasSomeItemTemplateFromPh();
            base.PrepareWithoutNavigationParameters();
        }

        protected override async Task InitializeFilterViewModel()
        {
            await base.InitializeFilterViewModel();

            // The base creates the shared sections first, so these five are built after them and
            // bound to their own parts of FilterModel.
            SalesFilterSectionViewModel = new SalesFilterSectionViewModel
            {
                Filter = FilterModel.SalesFilterSectionModel,
                FilterTitle = SharedStrings.ITIsSales
            };
            StockStatusFilterSectionViewModel = new StockStatusFilterSectionViewModel
            {
                Filter = FilterModel.StockStatusFilterSectionModel,
                FilterTitle = SharedStrings.StockStatusAvailable
            };
            BlockedItemTemplateFilterSectionViewModel = new BlockedItemTemplateFilterSectionViewModel
            {
                Filter = FilterModel.BlockedItemTemplateFilterSectionModel,
                FilterTitle = SharedStrings.BlockedStocks
            };
            SalesOverviewFilterSectionViewModel = new SalesOverviewFilterSectionViewModel
            {
                Filter = FilterModel.SalesOverviewFilterSectionModel,
                FilterTitle = SharedStrings.SalesOverviewForPeriod
            };
            RegistrationNumberFilterSectionViewModel = new RegistrationNumberFilterSectionViewModel
            {
                Filter = FilterModel.RegistrationNumberFilterSectionModel,
                FilterTitle = SharedStrings.RegistrationNumber
            };
        }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            var result = base.CreateFilters();

            result.Add(ItemTemplateNameFilterSectionViewModel);
            result.Add(TextFilterSectionViewModel);

            // With no item template from Ph, the sales, type and registration-number sections are
            // all left out, and only name, text, amount and sales overview remain.
            if (HasSomeItemTemplateFromPh)
            {
                result.Add(SalesFilterSectionViewModel);
                result.Add(ItemTemplateTypeFilterSectionViewModel);

                // The registration-number section needs the Ph flag plus both feature switches; if
                // any one is false, it is omitted.
                if (AppFeatureDetection.AreRegistrationNumbersSupported &&
                    AppFeatureDetection.IsPohodaVariantWithoutWarehouses)
                {
                    result.Add(RegistrationNumberFilterSectionViewModel);
                }
            }

            // The flag is passed to the amount section before it is listed, so the section matches
            // the same Ph condition as the others.
            AmountFilterSectionViewModel.HasSomeItemTemplateFromPh = HasSomeItemTemplateFromPh;
            result.Add(AmountFilterSectionViewModel);

            // Stock status and blocked sections appear only for Ph item templates on the variant
            // without warehouses.
            if (HasSomeItemTemplateFromPh && AppFeatureDetection.IsPohodaVariantWithoutWarehouses)
            {
                result.Add(StockStatusFilterSectionViewModel);
                result.Add(BlockedItemTemplateFilterSectionViewModel);
            }

            // Sales overview is always listed last, whatever the flags are.
            result.Add(SalesOverviewFilterSectionViewModel);

            return result;
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();

            // Each extra section is pointed at the matching model of the current FilterModel after
            // the base rebinds the shared sections.
            SalesFilterSectionViewModel.Filter = FilterModel.SalesFilterSectionModel;
            StockStatusFilterSectionViewModel.Filter = FilterModel.StockStatusFilterSectionModel;
            BlockedItemTemplateFilterSectionViewModel.Filter = FilterModel.BlockedItemTemplateFilterSectionModel;
            SalesOverviewFilterSectionViewModel.Filter = FilterModel.SalesOverviewFilterSectionModel;
            RegistrationNumberFilterSectionViewModel.Filter = FilterModel.RegistrationNumberFilterSectionModel;
        }

        protected override CommonOperationResult CheckFilter(ItemTemplateAgendaFilterModel filterModel)
        {
            // The checks run in order, and the first empty section returns its message. These
            // three models are checked even when CreateFilters has not listed their sections, and
            // the base checks run only if all three pass.
            if (filterModel.SalesFilterSectionModel.IsEmpty())
            {
                return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneSalesStatus);
            }

            if (filterModel.BlockedItemTemplateFilterSectionModel.IsEmpty())
            {
                return CommonOperationResult.Error(SharedStrings.SelectAtLeastOneValueInBlockedItemTemplateSection);
            }

            if (filterModel.RegistrationNumberFilterSectionModel.IsEmpty())
            {
                return CommonOperationResult.Error(SharedStrings.SelectAtLeastOneValueSerialNumberOrBatchOrWithoutSerialNumber);
            }

            return base.CheckFilter(filterModel);
        }
    }
}
