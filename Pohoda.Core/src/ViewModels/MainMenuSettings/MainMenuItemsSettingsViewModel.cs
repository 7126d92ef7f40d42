/*
 * Edits the order of main menu items in two lists, one for issued documents and one for received
 * documents, each held as an observable collection of row view models. Each collection is built on
 * first read from the settings the service returns. Rows move themselves and set WasChanged. Save
 * turns the current row order back into lists of item types, stores them through the service,
 * publishes a settings-changed message and closes the screen. Reset replaces both collections with
 * the service defaults and marks the screen as changed.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels.MainMenuSettings
{
	public class MainMenuItemsSettingsViewModel : ViewModelBase<NavigationParentItemDetail>
	{
		private readonly MainMenuItemsSettingsViewModelService mainMenuItemsSettingsViewModelService
			= Mvx.IoCProvider.Resolve<MainMenuItemsSettingsViewModelService>();

		private bool wasChanged;
		private MvxObservableCollection<MainMenuItemsSettingsGridRowViewModel> issuedDocumentsItems;
		private MvxObservableCollection<MainMenuItemsSettingsGridRowViewModel> receivedDocumentsItems;

		public override string Title => SharedStrings.UserProfileMenuItemsSettingsTitle;

		/// <summary>
		/// Raises a notification only when the value flips, so repeated moves after the first do
		/// not notify again.
		/// </summary>
		public bool WasChanged
		{
			get => wasChanged;
			set
			{
				if (wasChanged == value)
				{
					return;
				}

				wasChanged = value;
				RaisePropertyChanged(() => WasChanged);
			}
		}

		public virtual ICommand SaveCommand => new MvxCommand(SaveSettings);
		public virtual ICommand SetDefaultCommand => new MvxCommand(SetDefaultSettings);

		/// <summary>
		/// Asks the service again on every read, so each lazy getter below gets a fresh result.
		/// </summary>
		private MainMenuItemsSettings MenuItemsSettings => mainMenuItemsSettingsViewModelService.GetMainMenuItemsSettings();

		public MvxObservableCollection<MainMenuItemsSettingsGridRowViewModel> IssuedDocumentsItems
		{
			get
			{
				// The collection is built only on first read; later replacements come through the
				// setter, for example on reset.
				if (issuedDocumentsItems == null)
				{
					issuedDocumentsItems = GetGridRowViewModelListFromMainMenuItemList(MenuItemsSettings.IssuedMainMenuItems);
				}

				return issuedDocumentsItems;
			}
			set
			{
				issuedDocumentsItems = value;
				RaisePropertyChanged(() => IssuedDocumentsItems);
			}
		}

		public MvxObservableCollection<MainMenuItemsSettingsGridRowViewModel> ReceivedDocumentsItems
		{
			get
			{
				if (receivedDocumentsItems == null)
				{
					receivedDocumentsItems = GetGridRowViewModelListFromMainMenuItemList(MenuItemsSettings.ReceivedMainMenuItems);
				}

				return receivedDocumentsItems;
			}
			set
			{
				receivedDocumentsItems = value;
				RaisePropertyChanged(() => ReceivedDocumentsItems);
			}
		}

		private void SaveSettings()
		{
			// The order of rows in the collection becomes the saved order, so moves made by the
			// rows are what get stored.
			var issuedSettings = IssuedDocumentsItems.Select(i => i.Data.MainMenuItemType).ToList();
			var receivedSettings = ReceivedDocumentsItems.Select(i => i.Data.MainMenuItemType).ToList();

			mainMenuItemsSettingsViewModelService.SaveMainMenuItemsSettings(new MainMenuItemsSettings(issuedSettings, receivedSettings));

			// Published only after the service call returns, and before the screen closes.
			Messenger.Publish(new MainMenuItemsSettingsChangedMessage(this));
			CloseSelf();
		}

		private void SetDefaultSettings()
		{
			MainMenuItemsSettings defaultSettings = mainMenuItemsSettingsViewModelService.GetDefaultMainMenuSettings();
			// Assigning through the setters raises property change notifications, so bound grids
			// switch to the new rows.
			IssuedDocumentsItems = GetGridRowViewModelListFromMainMenuItemList(defaultSettings.IssuedMainMenuItems);
			ReceivedDocumentsItems = GetGridRowViewModelListFromMainMenuItemList(defaultSettings.ReceivedMainMenuItems);

			WasChanged = true;
		}

		private MvxObservableCollection<MainMenuItemsSettingsGridRowViewModel> GetGridRowViewModelListFromMainMenuItemList(List<MainMenuItemTypeEnum> items)
		{
			// The list is created before its rows because each row keeps a reference to it and
			// moves itself by index within it.
			var list = new MvxObservableCollection<MainMenuItemsSettingsGridRowViewModel>();
			// The Select is deferred, so rows are created only when AddRange enumerates it.
			IEnumerable<MainMenuItemsSettingsGridRowViewModel> model = items
				.Select(i => new MainMenuItemsSettingsGridRowViewModel(new MainMenuItemsSettingsItem(i), list, this));
			list.AddRange(model);
			return list;
		}
	}
}
