/*
 * Sets up the filter for item-template transfers on the shared item-template base. It records
 * whether any item template comes from Ph, adds stocked-item and other-options sections bound to
 * FilterModel, and lists the type section only for Ph item templates. Before saving, it publishes
 * the chosen selling price through the messenger. Its agenda type is derived from the type of the
 * topmost parent view model.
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
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.Util;
using MvvmCross.Plugin.Messenger;
using MvvmCross;
using Pohoda.Core.Services.FilterAgendaTypeResolver;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class ItemTemplateTransferAgendaFilterViewModel : ItemTemplateAgendaFilterViewModelBase<ItemTemplateTransferAgendaFilterModel>
    {
        public StockedItemTemplateFilterSectionViewModel StockedItemTemplateFilterSectionViewModel { get; set; }
        public OtherOptionsFilterSectionViewModel OtherOptionsFilterSectionViewModel { get; set; }

        protected override void PrepareWithoutNavigationParameters()
        {
            // Assigned ahead of the base preparation; CreateFilters uses it for the type section
            // and passes it to the amount section.
            HasSomeItemTemplateFromPh = ItemTemplateService.HasSomeItemTemplateFromPh();
            base.PrepareWithoutNavigationParameters();
        }

        protected override async Task InitializeFilterViewModel()
        {
            await base.InitializeFilterViewModel();

            StockedItemTemplateFilterSectionViewModel = new StockedItemTemplateFilterSectionViewModel
            {
                Filter = FilterModel.StockedItemTemplateFilterSectionModel,
                FilterTitle = SharedStrings.ShowItemTemplateInStock
            };
            OtherOptionsFilterSectionViewModel = new OtherOptionsFilterSectionViewModel
            {
                Filter = FilterModel.OtherOptionsFilterSectionModel,
                FilterTitle = SharedStrings.OtherOptions
            };
        }

        protected override List<IFilterSectionViewModel> CreateFilters()
        {
            var result = base.CreateFilters();

            // The stocked-item section is listed first, ahead of the shared name and text
            // sections.
            result.Add(StockedItemTemplateFilterSectionViewModel);
            result.Add(ItemTemplateNameFilterSectionViewModel);
            result.Add(TextFilterSectionViewModel);

            // Without Ph item templates, the type section is omitted.
            if (HasSomeItemTemplateFromPh)
            {
                result.Add(ItemTemplateTypeFilterSectionViewModel);
            }

            // The amount section receives the flag before it is listed, and the other-options
            // section always comes last.
            AmountFilterSectionViewModel.HasSomeItemTemplateFromPh = HasSomeItemTemplateFromPh;
            result.Add(AmountFilterSectionViewModel);
            result.Add(OtherOptionsFilterSectionViewModel);

            return result;
        }

        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            base.ReloadFilterSectionViewModelFilterStates();

            StockedItemTemplateFilterSectionViewModel.Filter = FilterModel.StockedItemTemplateFilterSectionModel;
            OtherOptionsFilterSectionViewModel.Filter = FilterModel.OtherOptionsFilterSectionModel;
        }

        protected override void BeforeSave()
        {
            // The message is published only when a selling price id is set; a null id sends
            // nothing.
            if (FilterModel.AmountFilterSectionModel.SellingPriceId.HasValue)
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new FilterSellingPriceChangedMessage(FilterModel.AmountFilterSectionModel.SellingPriceId.Value, this));
            }

            // The base save steps run after the message is published.
            base.BeforeSave();
        }

        protected override FilterAgendaTypeEnum GetAgendaType()
        {
            // The same filter maps to different agenda types depending on which top-level view
            // model hosts it; the resolver maps that type.
            var parentType = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel().GetType();
            return Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>().GetItemTemplateTransferAgendaTypeByParentViewModelType(parentType);
        }
    }
}
