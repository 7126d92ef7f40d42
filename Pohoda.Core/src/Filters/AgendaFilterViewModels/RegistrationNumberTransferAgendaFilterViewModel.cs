/*
 * Specialises the registration-number filter for transfer screens, where the agenda type depends
 * on which top-level view model hosts the filter. Before saving, it compares the item-template
 * name with the cached filter for that agenda type; if the name changed, it drops the selected
 * item-template id and reopens the expiration section. It also announces the chosen selling price
 * through the MvvmCross messenger. Resetting to defaults keeps the item template, the
 * registration-number kinds and the amount-section visibility by capturing them before the base
 * reset and copying them back afterwards.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public class RegistrationNumberTransferAgendaFilterViewModel : RegistrationNumberAgendaFilterViewModelBase<RegistrationNumberTransferAgendaFilterModel>
    {
        protected override void BeforeSave()
        {
            // GetAgendaType picks the cache entry, so the comparison uses the filter cached for
            // the screen now hosting this view model.
            var cachedAgendaFilter = Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<RegistrationNumberTransferAgendaFilterModel>(GetAgendaType());

            // A change in either Name or Text counts as a different item template. The stored
            // ItemTemplateId no longer matches what was entered, so it is cleared.
            if (FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.Name != cachedAgendaFilter.ItemTemplateNameForRegistrationNumberFilterSectionModel.Name ||
                FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.Text != cachedAgendaFilter.ItemTemplateNameForRegistrationNumberFilterSectionModel.Text)
            {
                FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.ItemTemplateId = null;
                FilterModel.ExpirationFilterSectionModel.IsVisible = true;
                // Expiration becomes visible but is editable only when the registration-number
                // section has HasBatch set.
                FilterModel.ExpirationFilterSectionModel.IsEditable = FilterModel.RegistrationNumberForRegistrationNumberFilterSectionModel.HasBatch;
            }

            // The message is published only when a selling price id is set, and before
            // base.BeforeSave runs.
            if (FilterModel.AmountForRegistrationNumberFilterSectionModel.SellingPriceId != null)
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new FilterSellingPriceChangedMessage(FilterModel.AmountForRegistrationNumberFilterSectionModel.SellingPriceId.Value, this));
            }

            base.BeforeSave();
        }

        protected override async Task SetDefaultFilter()
        {
            // These locals keep the current section models and enabled flags across the reset.
            // This relies on base.SetDefaultFilter giving FilterModel new section objects; if it
            // reset the same instances, the locals would hold the reset values.
            var savedItemTemplateNameForRegistrationNumberFilterSectionModel = FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel;
            var savedRegistrationNumberForRegistrationNumberFilterSectionModel = FilterModel.RegistrationNumberForRegistrationNumberFilterSectionModel;
            bool hasBatchEnabled = RegistrationNumberFilterSectionViewModel.IsHasBatchEnabled;
            bool hasSerialNumberEnabled = RegistrationNumberFilterSectionViewModel.IsHasSerialNumberEnabled;
            var savedAmountForRegistrationNumberFilterSectionModel = FilterModel.AmountForRegistrationNumberFilterSectionModel;

            await base.SetDefaultFilter();

            // The three restore steps run after the reset, and each one that changes a model
            // rebinds its section view model to it.
            SetItemTemplateNameForRegistrationNumberFilter(savedItemTemplateNameForRegistrationNumberFilterSectionModel);
            SetRegistrationNumberFilter(hasBatchEnabled, hasSerialNumberEnabled, savedRegistrationNumberForRegistrationNumberFilterSectionModel);
            SetAmountFilter(savedAmountForRegistrationNumberFilterSectionModel);
        }

        private void SetItemTemplateNameForRegistrationNumberFilter(ItemTemplateNameForRegistrationNumberFilterSectionModel savedItemTemplateNameForRegistrationNumberFilterSectionModel)
        {
            // With no selected item-template id there is nothing to restore, so the reset defaults
            // remain.
            if (savedItemTemplateNameForRegistrationNumberFilterSectionModel.ItemTemplateId == null)
            {
                return;
            }

            var cachedAgendaFilter = Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<RegistrationNumberTransferAgendaFilterModel>(GetAgendaType());

            // Id, Name and Text come from the cached filter rather than the captured model, while
            // editability and visibility come from the captured model.
            FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.ItemTemplateId = cachedAgendaFilter.ItemTemplateNameForRegistrationNumberFilterSectionModel.ItemTemplateId;
            FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.Name = cachedAgendaFilter.ItemTemplateNameForRegistrationNumberFilterSectionModel.Name;
            FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.Text = cachedAgendaFilter.ItemTemplateNameForRegistrationNumberFilterSectionModel.Text;
            FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.IsEditable = savedItemTemplateNameForRegistrationNumberFilterSectionModel.IsEditable;
            FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel.IsVisible = savedItemTemplateNameForRegistrationNumberFilterSectionModel.IsVisible;
            ItemTemplateNameForRegistrationNumberFilterSectionViewModel.Filter = FilterModel.ItemTemplateNameForRegistrationNumberFilterSectionModel;
        }

        private void SetRegistrationNumberFilter(bool hasBatchEnabled, bool hasSerialNumberEnabled, RegistrationNumberForRegistrationNumberFilterSectionModel savedRegistrationNumberForRegistrationNumberFilterSectionModel)
        {
            // Restoring happens only when both flags are off. For example, batch enabled with
            // serial number disabled returns here and keeps the reset values.
            if (hasBatchEnabled || hasSerialNumberEnabled)
            {
                return;
            }

            FilterModel.RegistrationNumberForRegistrationNumberFilterSectionModel.HasBatch = savedRegistrationNumberForRegistrationNumberFilterSectionModel.HasBatch;
            FilterModel.RegistrationNumberForRegistrationNumberFilterSectionModel.HasSerialNumber = savedRegistrationNumberForRegistrationNumberFilterSectionModel.HasSerialNumber;
            FilterModel.RegistrationNumberForRegistrationNumberFilterSectionModel.SupportedRegistrationNumberTypes = savedRegistrationNumberForRegistrationNumberFilterSectionModel.SupportedRegistrationNumberTypes;
            RegistrationNumberFilterSectionViewModel.Filter = FilterModel.RegistrationNumberForRegistrationNumberFilterSectionModel;
        }

        private void SetAmountFilter(AmountForRegistrationNumberFilterSectionModel savedAmountForRegistrationNumberFilterSectionModel)
        {
            // Unlike the other two restores, this one always runs. It copies only editability and
            // visibility, so the other amount settings keep their reset values.
            FilterModel.AmountForRegistrationNumberFilterSectionModel.IsEditable = savedAmountForRegistrationNumberFilterSectionModel.IsEditable;
            FilterModel.AmountForRegistrationNumberFilterSectionModel.IsVisible = savedAmountForRegistrationNumberFilterSectionModel.IsVisible;
            AmountFilterSectionViewModel.Filter = FilterModel.AmountForRegistrationNumberFilterSectionModel;
        }

        protected override FilterAgendaTypeEnum GetAgendaType()
        {
            // The runtime type of the top parent view model selects the agenda type, so this class
            // maps to different agenda types and cache entries depending on its host.
            var topParentViewModelType = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel().GetType();

            return Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>().GetRegistrationNumberTransferAgendaTypeByParentViewModelType(topParentViewModelType);
        }
    }
}
