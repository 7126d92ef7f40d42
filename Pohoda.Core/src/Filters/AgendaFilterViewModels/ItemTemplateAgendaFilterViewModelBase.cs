/*
 * Provides the shared filter setup for item-template agendas, parameterised by the concrete filter
 * model type. It creates the name, text, type and amount sections bound to FilterModel, loads the
 * selling prices into the amount section, and rebinds the sections when the model changes. It also
 * rejects empty name or type selections and, after the default filter is restored, navigates to
 * the root warehouse. Derived classes set HasSomeItemTemplateFromPh and choose which of these
 * sections to list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.Components.Warehouses;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Interfaces;
using Pohoda.Core.Filters.SectionViewModels;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public abstract class ItemTemplateAgendaFilterViewModelBase<TItemTemplateAgendaFilterModel> :
        AgendaFilterViewModelBase<TItemTemplateAgendaFilterModel>
        where TItemTemplateAgendaFilterModel : ItemTemplateAgendaFilterModelBase, new()
    {
        /// <summary>
        /// Backing field for the lazily resolved service; it stays null until ItemTemplateService
        /// is first read.
        /// </summary>
        private ItemTemplateService itemTemplateService;

        public ItemTemplateNameFilterSectionViewModel ItemTemplateNameFilterSectionViewModel { get; set; }
        public TextFilterSectionViewModel TextFilterSectionViewModel { get; set; }
        public ItemTemplateTypeFilterSectionViewModel ItemTemplateTypeFilterSectionViewModel { get; set; }
        public AmountFilterSectionViewModel AmountFilterSectionViewModel { get; set; }

        /// <summary>
        /// Resolved from the IoC container on first access and cached in the field, so later reads
        /// return the same instance.
        /// </summary>
        protected ItemTemplateService ItemTemplateService => itemTemplateService ?? (itemTemplateService = Mvx.IoCProvider.Resolve<ItemTemplateService>());
        /// <summary>
        /// False until a derived class assigns it; derived classes and the amount section read it
        /// when filters are built.
        /// </summary>
        protected bool HasSomeItemTemplateFromPh { get; set; }

        protected override async Task InitializeFilterViewModel()
        {
            ItemTemplateNameFilterSectionViewModel = new ItemTemplateNameFilterSectionViewModel
            {
                Filter = FilterModel.ItemTemplateNameFilterSectionModel,
                FilterTitle = SharedStrings.ITName
            };
            TextFilterSectionViewModel = new TextFilterSectionViewModel
            {
                Filter = FilterModel.TextFilterSectionModel,
                FilterTitle = SharedStrings.Text
            };
            ItemTemplateTypeFilterSectionViewModel = new ItemTemplateTypeFilterSectionViewModel
            {
                Filter = FilterModel.ItemTemplateTypeFilterSectionModel,
                FilterTitle = SharedStrings.ItemTemplateType
            };
            AmountFilterSectionViewModel = new AmountFilterSectionViewModel
            {
                Filter = FilterModel.AmountFilterSectionModel,
                FilterTitle = SharedStrings.Prices
            };
            // The amount section is built and bound before its selling prices are loaded, and
            // initialization completes only once that load finishes.
            await AmountFilterSectionViewModel.SetSellingPrices();
        }

        /// <summary>
        /// Returns the base list unchanged; derived classes append their own sections to it.
        /// </summary>
        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            return base.CreateFilters();
        }

        /// <summary>
        /// Points each shared section at its model on the current FilterModel, so edits go to the
        /// model now in use.
        /// </summary>
        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            ItemTemplateNameFilterSectionViewModel.Filter = FilterModel.ItemTemplateNameFilterSectionModel;
            TextFilterSectionViewModel.Filter = FilterModel.TextFilterSectionModel;
            ItemTemplateTypeFilterSectionViewModel.Filter = FilterModel.ItemTemplateTypeFilterSectionModel;
            AmountFilterSectionViewModel.Filter = FilterModel.AmountFilterSectionModel;
        }

        protected override CommonOperationResult CheckFilter(TItemTemplateAgendaFilterModel filterModel)
        {
            // The name check comes before the type check, so with both empty only the name message
            // is returned.
            if (filterModel.ItemTemplateNameFilterSectionModel.IsEmpty())
            {
                return CommonOperationResult.Error(SharedStrings.SelectAtLeastOneValueCodeEanPlu);
            }

            if (filterModel.ItemTemplateTypeFilterSectionModel.IsEmpty())
            {
                return CommonOperationResult.Error(SharedStrings.SelectAtLeastOneItemTemplateType);
            }

            return base.CheckFilter(filterModel);
        }

        protected override async Task SetDefaultFilter()
        {
            await base.SetDefaultFilter();
            // After the base resets the filter, the navigation registered for this filter model
            // type opens the root warehouse.
            await Mvx.IoCProvider.Resolve<IWarehouseNavigation<TItemTemplateAgendaFilterModel>>().ShowRootWarehouse.ExecuteAsync();
        }
    }
}
