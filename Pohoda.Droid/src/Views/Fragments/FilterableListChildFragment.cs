/*
 * Adds a filter and search menu to a child tab fragment that shows a filterable list, and keeps
 * the filter icon in step with the filter state. The constructor subscribes to filter status
 * messages through the messenger. OnCreateOptionsMenu inflates the menu, stores the filter item
 * and sets its icon from the view model's filter model. Tapping the filter item passes the view
 * model to the filter service, and later status messages for a matching filter model type refresh
 * the icon on the UI thread. OnDestroy disposes the subscription, and the services are resolved
 * from the MvvmCross IoC container on first use.
 */
using Android.OS;
using Android.Views;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels;
using System;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Extensions;
using Pohoda.Droid.Services;
using Xamarin.Essentials;

namespace Pohoda.Droid.Views.Fragments
{
	public abstract class
		FilterableListChildFragment<TEntity, TChildViewModel, TDetailViewModel, TInitParameter, TItem, TFilterModel>
		: EntityEditableChildTabFragmentBase<TEntity, TChildViewModel, TDetailViewModel, TInitParameter>
		where TEntity : DataMemberWithGuid, new()
		where TChildViewModel : FilterableListChildViewModelBase<TDetailViewModel, TEntity, TItem, TInitParameter,
			TFilterModel>
		where TDetailViewModel : EntityViewModelBase<TEntity, TInitParameter>
		where TInitParameter : NavigationParentItemDetail, new()
		where TItem : ISyncableEntity
		where TFilterModel : AgendaFilterModelBase
	{
		/// <summary>
		/// Stored when the menu is created so that filter status messages can update the same
		/// item's icon; it is null until OnCreateOptionsMenu has run.
		/// </summary>
		protected Android.Views.IMenuItem FilterMenuItem;

		private IMvxMessenger messenger;
		/// <summary>
		/// Holding the token keeps the messenger subscription in effect until OnDestroy disposes
		/// it.
		/// </summary>
		protected MvxSubscriptionToken OnFilterUseChangedSubscriptionToken;
		private FilterChildViewModelService filterChildViewModelService;
		private FilterService filterService;

		/// <summary>
		/// False here, so a subclass must override it to get the search item, a filter-aware icon
		/// and the filter action.
		/// </summary>
		protected virtual bool IsFilterable => false;

		public FilterChildViewModelService FilterChildViewModelService
			=> filterChildViewModelService ??= Mvx.IoCProvider.Resolve<FilterChildViewModelService>();

		public FilterService FilterService => filterService ??= Mvx.IoCProvider.Resolve<FilterService>();

		protected IMvxMessenger Messenger => messenger ??= Mvx.IoCProvider.Resolve<IMvxMessenger>();

		protected FilterableListChildFragment() : base()
		{
			// Subscribed before any menu exists, so a message can arrive while FilterMenuItem is
			// still null.
			OnFilterUseChangedSubscriptionToken = Messenger.Subscribe<FilterStatusChangedMessage>(OnFilterUseChanged);
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			// GetMenuResource returns the filter and search menu unless a subclass overrides it.
			inflater.Inflate(GetMenuResource(), menu);

			if (IsFilterable)
			{
				AddSearchMenuItem(menu, inflater);
			}

			menu.CreateSearchMenuItem(this);

			FilterMenuItem = menu.FindItem(Resource.Id.action_filter);

			// FindItem returns null if the inflated menu has no filter item; the icon is chosen
			// from IsFilterable and the view model's current filter status.
			FilterService.DetermineAndSetToolbarFilterIcon(FilterMenuItem, IsFilterable,
				ViewModel.FilterModel.AgendaFilterStatus);
		}

		protected virtual int GetMenuResource() => Resource.Menu.filtersearchactionmenu;

		protected virtual void AddSearchMenuItem(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.menu_search, menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// A non-filterable fragment sends every item, the filter item included, to the base
			// handler.
			if (!IsFilterable)
				return base.OnOptionsItemSelected(item);

			if (item.ItemId == Resource.Id.action_filter)
			{
				FilterChildViewModelService.ShowAndUseFilter<TDetailViewModel, TEntity, TItem, TInitParameter>(ViewModel);

				// Returning false after the filter is shown leaves the selection unconsumed, so
				// normal menu processing continues.
				return false;
			}

			return base.OnOptionsItemSelected(item);
		}

		public override void OnDestroy()
		{
			// The null check and the reset let OnDestroy run more than once without disposing the
			// token twice.
			OnFilterUseChangedSubscriptionToken?.Dispose();
			OnFilterUseChangedSubscriptionToken = null;

			base.OnDestroy();
		}

		private void OnFilterUseChanged(FilterStatusChangedMessage filterStatusChangedMessage)
		{
			// Messages are sent for every agenda; IsAssignableFrom lets through only messages
			// whose AgendaModelType is TFilterModel or a type derived from it.
			if (!typeof(TFilterModel).IsAssignableFrom(filterStatusChangedMessage.AgendaModelType))
				return;

			// The icon is updated on the UI thread, since messages may come from other threads: the
			// host's UI thread, as Xamarin.Essentials' MainThread cannot reach it off a phone.
			Activity?.RunOnUiThread(() => { FilterService.DetermineAndSetToolbarFilterIcon(FilterMenuItem, IsFilterable, filterStatusChangedMessage.AgendaFilterStatus); });
		}
	}
}
