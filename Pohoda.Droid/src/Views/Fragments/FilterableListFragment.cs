/*
 * Adds filtering to a syncable record list. The options menu is built in a fixed order: the list
 * menu, the agenda search menu when the fragment is filterable, the search item, and finally the
 * filter icon taken from the view model's current filter status. Choosing the filter item opens
 * the filter through the filter view model service. A messenger subscription made in the
 * constructor keeps the toolbar icon in step with filter status changes for the matching agenda
 * model type until OnDestroy disposes it. The three services are resolved from the IoC container
 * on first use and then cached.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Extensions;
using Pohoda.Droid.Services;
using Pohoda.Droid.Widgets;
using Xamarin.Essentials;

namespace Pohoda.Droid.Views.Fragments
{
    public abstract class FilterableListFragment<TEntity, TListViewModel, TAgendaFilterModel> : SyncableRecordListFragment<TEntity, TListViewModel, NavigationParentItemDetail>
         where TEntity : SyncableEntityBase, new()
         where TListViewModel : FilterableListViewModelBase<TEntity, TAgendaFilterModel, NavigationParentItemDetail>
         where TAgendaFilterModel : AgendaFilterModelBase
    {
        /// <summary>
        /// Assigned in OnCreateOptionsMenu. OnFilterUseChanged reuses it to update the icon.
        /// </summary>
        protected IMenuItem FilterMenuItem;
        private IMvxMessenger messenger;
        protected MvxSubscriptionToken OnFilterUseChangedSubscriptionToken;

        protected virtual bool IsFilterable => false;

        private FilterViewModelService filterViewModelService;
        /// <summary>
        /// Resolved from the IoC container on first access and cached in the backing field.
        /// </summary>
        public FilterViewModelService FilterViewModelService => filterViewModelService ??= Mvx.IoCProvider.Resolve<FilterViewModelService>();

        private FilterService filterService;
        public FilterService FilterService => filterService ??= Mvx.IoCProvider.Resolve<FilterService>();

        protected IMvxMessenger Messenger => messenger ??= Mvx.IoCProvider.Resolve<IMvxMessenger>();

        protected FilterableListFragment()
        {
            // Subscribing in the constructor makes status messages arrive for the whole life of
            // the fragment. Keeping the token in a field keeps the subscription alive until
            // OnDestroy disposes it.
            OnFilterUseChangedSubscriptionToken = Messenger.Subscribe<FilterStatusChangedMessage>(OnFilterUseChanged);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(GetMenuResource(), menu);

            if (IsFilterable)
            {
                AddSearchMenuItem(menu, inflater);
            }

            menu.CreateSearchMenuItem(this);

            FilterMenuItem = menu.FindItem(Droid.Resource.Id.menu_filter);
            // The icon reflects the filter status the view model holds when the menu is built.
            // Later changes arrive through OnFilterUseChanged.
            FilterService.DetermineAndSetToolbarFilterIcon(FilterMenuItem, IsFilterable, ViewModel.FilterModel.AgendaFilterStatus);
        }

        protected virtual int GetMenuResource()
        {
            return Droid.Resource.Menu.RecordListMenu;
        }

        protected virtual void AddSearchMenuItem(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Droid.Resource.Menu.AgendaSearchMenu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Fragments that cannot be filtered leave every item, the filter item included, to the
            // base handling.
            if (!IsFilterable)
            {
                return base.OnOptionsItemSelected(item);
            }

            if (item.ItemId == Droid.Resource.Id.menu_filter)
            {
                FilterViewModelService.ShowAndUseFilter<TEntity>(ViewModel);
                // Returns false after opening the filter, so the selection is reported as not
                // consumed.
                return false;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnDestroy()
        {
            OnFilterUseChangedSubscriptionToken?.Dispose();
            OnFilterUseChangedSubscriptionToken = null;

            base.OnDestroy();
        }

        private void OnFilterUseChanged(FilterStatusChangedMessage filterStatusChangedMessage)
        {
            // Ignores the message unless its agenda model type is TAgendaFilterModel or a type
            // derived from it, so list fragments for other agendas keep their own icons.
            if (!typeof(TAgendaFilterModel).IsAssignableFrom(filterStatusChangedMessage.AgendaModelType))
            {
                return;
            }

            // Messenger callbacks may arrive off the UI thread, and menu items must be changed on
            // it: the host's UI thread, as Xamarin.Essentials' MainThread cannot reach it off a phone.
            Activity?.RunOnUiThread(() => { FilterService.DetermineAndSetToolbarFilterIcon(FilterMenuItem, IsFilterable, filterStatusChangedMessage.AgendaFilterStatus); });
        }
    }
}
