/*
 * Provides the filter screen shared by registration-number agendas, generic over the filter model
 * so each subclass supplies its own model type. InitializeFilterViewModel builds six section view
 * models, each bound to its part of FilterModel, and then loads selling prices into the amount
 * section. CreateFilters lists those sections, so it depends on initialization having run first.
 * ReloadFilterSectionViewModelFilterStates points every section back at the current FilterModel.
 * CheckFilter validates the model before the base checks, and BeforeSave releases the expiration
 * section's tokens before the base save step.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public abstract class RegistrationNumberAgendaFilterViewModelBase<TRegistrationNumberAgendaFilterModel> : AgendaFilterViewModelBase<TRegistrationNumberAgendaFilterModel>
        where TRegistrationNumberAgendaFilterModel : RegistrationNumberAgendaFilterModelBase, new()
    {
        public StockedRegistrationNumberFilterSectionViewModel StockedRegistrationNumberFilterSectionViewModel { get; set; }

        public ItemTemplateNameForRegistrationNumberFilterSectionViewModel ItemTemplateNameForRegistrationNumberFilterSectionViewModel { get; set; }

        public RegistrationNumberForRegistrationNumberFilterSectionViewModel RegistrationNumberFilterSectionViewModel { get; set; }

        public ExpirationFilterSectionViewModel ExpirationFilterSectionViewModel { get; set; }

        public AmountFilterSectionViewModel AmountFilterSectionViewModel { get; set; }

        public OtherOptionsFilterSectionViewModel OtherOptionsFilterSectionViewModel { get; set; }

        protected override async Task InitializeFilterViewModel()
        {
            StockedRegistrationNumberFilterSectionViewModel = new StockedRegistrationNumberFilterSectionViewModel
            {
                Filter = FilterModel.StockedRegistrationNumberFilterSectionModel,
                FilterTitle = SharedStrings.DisplayRegistrationNumberInStock
            };
            ItemTemplateNameForRegistrationNumberFilterSectionViewModel = new ItemTemplateNameForRegistrationNumberFilterSectionViewModel
            {
                Filter = FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel,
                FilterTitle = SharedStrings.ITName
            };
            RegistrationNumberFilterSectionViewModel = new RegistrationNumberForRegistrationNumberFilterSectionViewModel
            {
                Filter = FilterModel.RegistrationNumberForRegistrationNumberFilterSectionModel,
                FilterTitle = SharedStrings.RegistrationNumber
            };
            ExpirationFilterSectionViewModel = new ExpirationFilterSectionViewModel
            {
                Filter = FilterModel.ExpirationFilterSectionModel,
                FilterTitle = SharedStrings.Expiration
            };
            AmountFilterSectionViewModel = new AmountFilterSectionViewModel
            {
                Filter = FilterModel.AmountForRegistrationNumberFilterSectionModel,
                FilterTitle = SharedStrings.Prices
            };
            OtherOptionsFilterSectionViewModel = new OtherOptionsFilterSectionViewModel
            {
                Filter = FilterModel.OtherOptionsForRegistrationNumberFilterSectionModel,
                FilterTitle = SharedStrings.OtherOptions
            };

            // Called last, after AmountFilterSectionViewModel has been assigned, since it runs on
            // that instance; initialization completes only once the selling prices are set.
            await AmountFilterSectionViewModel.SetSellingPrices();
        }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            var filters = base.CreateFilters();

            // The flag is set on every CreateFilters call, before the amount section joins the
            // list.
            AmountFilterSectionViewModel.HasSomeItemTemplateFromPh = true;

            // All six sections are appended after the base list in this order, with none of them
            // depending on a feature check.
            filters.Add(StockedRegistrationNumberFilterSectionViewModel);
            filters.Add(ItemTemplateNameForRegistrationNumberFilterSectionViewModel);
            filters.Add(RegistrationNumberFilterSectionViewModel);
            filters.Add(ExpirationFilterSectionViewModel);
            filters.Add(AmountFilterSectionViewModel);
            filters.Add(OtherOptionsFilterSectionViewModel);

            return filters;
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            // The section view models hold the section models they were created with; without
            // these assignments, edits after a reload would go to the old models.
            StockedRegistrationNumberFilterSectionViewModel.Filter = FilterModel.StockedRegistrationNumberFilterSectionModel;
            ItemTemplateNameForRegistrationNumberFilterSectionViewModel.Filter = FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel;
            RegistrationNumberFilterSectionViewModel.Filter = FilterModel.RegistrationNumberForRegistrationNumberFilterSectionModel;
            ExpirationFilterSectionViewModel.Filter = FilterModel.ExpirationFilterSectionModel;
            AmountFilterSectionViewModel.Filter = FilterModel.AmountForRegistrationNumberFilterSectionModel;
            OtherOptionsFilterSectionViewModel.Filter = FilterModel.OtherOptionsForRegistrationNumberFilterSectionModel;
        }

        protected override CommonOperationResult CheckFilter(TRegistrationNumberAgendaFilterModel filterModel)
        {
            // Checks stop at the first failure, so an empty item-template name is reported before
            // an empty registration number or a bad expiration range.
            if (filterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.IsEmpty())
            {
                return CommonOperationResult.Error(SharedStrings.SelectAtLeastOneValueCodeEanPlu);
            }
            if (filterModel.RegistrationNumberForRegistrationNumberFilterSectionModel.IsEmpty())
            {
                return CommonOperationResult.Error(SharedStrings.SelectAtLeastOneValueSerialNumberOrBatch);
            }
            // The range is compared only when both ends are set, and a DateFrom with a null DateTo
            // skips the check. For example, a From on the 10th and a To on the 5th gives the
            // error, while equal dates pass.
            if (filterModel.ExpirationFilterSectionModel.DateFromToFilter.DateFrom != null && filterModel.ExpirationFilterSectionModel.DateFromToFilter.DateTo != null)
            {
                if (filterModel.ExpirationFilterSectionModel.DateFromToFilter.DateFrom > filterModel.ExpirationFilterSectionModel.DateFromToFilter.DateTo)
                {
                    return CommonOperationResult.Error(SharedStrings.DateToCanNotBeLessThanDateFrom);
                }
            }

            return base.CheckFilter(filterModel);
        }

        protected override void BeforeSave()
        {
            // The null-conditional skips disposal when the expiration section was never created.
            // Tokens are released before base.BeforeSave runs.
            ExpirationFilterSectionViewModel?.DisposeTokens();

            base.BeforeSave();
        }
    }
}
