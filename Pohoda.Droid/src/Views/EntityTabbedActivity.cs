/*
 * Base for tabbed entity detail screens that ties the view model's edit state to the UI. A change
 * of IsInEditMode rebuilds the pages through the subclass's EnableUISpecific and invalidates the
 * options menu. OnCreateOptionsMenu then swaps the edit/save icon and up indicator and appends the
 * entity action submenu. Discarding either leaves a concept screen or reloads the old data and
 * ends edit mode.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager2.Widget;
using Nito.AsyncEx;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.InitParameters;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.Services;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Droid.Extensions;
using Pohoda.Droid.Views.Fragments;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views
{
	public abstract class EntityTabbedActivity<TData, TDetailViewModel, TInitParameter> : TabbedEditableActivity<TData, TDetailViewModel, TInitParameter>
		where TData : DataMemberWithGuid, new()
		where TDetailViewModel : EntityViewModelBase<TData, TInitParameter>
		where TInitParameter : DetailViewModelInitParameterBase, new()
	{
		public void CreateMenu(IMenu menu)
		{
			if (ViewModel.ActionMenuProvider == null || ViewModel.IsInEditMode)
				return;

			IEntityActionMenuHolder menuHolder = null;
			// Menu creation is synchronous, so the async holder lookup runs to completion on this
			// thread before any items are added.
			AsyncContext.Run(async () => menuHolder = await ViewModel.GetEntityActionMenuHolder());

			var actionMenu = menu.AddSubMenu(0, ActionMenuId, 0, string.Empty);
			actionMenu?.SetIcon(Resource.Drawable.ic_more_vertical);
			actionMenu?.Item?.SetShowAsActionFlags(ShowAsAction.Always | ShowAsAction.CollapseActionView);

			actionMenu?.CreateMenuItems(menuHolder);
		}

		protected override void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName.Equals(nameof(EntityViewModelBase<TData, TInitParameter>.IsInEditMode)))
			{
				EnableUI();
				InvalidateOptionsMenu();
			}

			if (propertyChangedEventArgs.PropertyName.Equals(nameof(EntityViewModelBase<TData, TInitParameter>.IsEditable)))
				InvalidateOptionsMenu();
		}

		protected override void EnableUI()
		{
			var isInEditMode = ViewModel.IsInEditMode;

			// While a sync is running, entering edit mode leaves the current pages in place.
			if (isInEditMode && SyncManager.Instance.IsBusy)
				return;

			EnableUISpecific(isInEditMode);
		}

		protected override void DiscardChanges()
		{
			// A concept is left by navigating back rather than by reloading and leaving edit mode.
			if (ViewModel.IsConcept)
			{
				NavigateBack();
				return;
			}

			if (ViewModel.WasChanged)
				ReloadOldDataByViewModel();

			// When the view model reports this change, the handler above rebuilds the view-mode
			// pages and the menu.
			ViewModel.IsInEditMode = false;
		}

		public sealed override bool OnCreateOptionsMenu(IMenu menu)
		{
			var viewMode = menu.FindItem(Resource.Id.action_edit_mode);
			// Inflated only when missing, so repeated invalidations do not add a second edit item.
			if (viewMode == null)
			{
				MenuInflater.Inflate(Resource.Menu.edit_mode, menu);
				viewMode = menu.FindItem(Resource.Id.action_edit_mode);
			}

			viewMode?.SetVisible(ViewModel.IsEditable && ShouldShowSaveEditActionMenu);

			if (ViewModel.IsInEditMode)
			{
				viewMode?.SetIcon(Resource.Drawable.ic_save_white_24dp);
				SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_cancel);
				IsCancelButtonEnabled = true;
			}
			else
			{
				viewMode?.SetIcon(Resource.Drawable.ic_edit_white_24dp);
				SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_left_white);
				IsCancelButtonEnabled = false;
			}

			CreateMenu(menu);

			return true;
		}

		protected override async Task<bool> CanDiscardChanges()
		{
			// With nothing changed and no concept there is nothing to lose, so the base check is
			// skipped.
			if (!ViewModel.WasChanged &&
			    !ViewModel.IsConcept)
				return true;

			return await base.CanDiscardChanges();
		}

		protected virtual void ReloadOldDataByViewModel() => ViewModel.Reload();
	}
}
