/*
 * Grid row for one main menu item that reorders itself inside the shared row collection it was
 * given, one position up or down. Each move that happens flags the owning settings view model as
 * changed. A move at either end of the list does nothing and leaves the flag as it was.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.ViewModels.MainMenuSettings
{
	public class MainMenuItemsSettingsGridRowViewModel : GridRowViewModelBase<MainMenuItemsSettingsItem>
	{
		private readonly MvxObservableCollection<MainMenuItemsSettingsGridRowViewModel> gridRows;
		private readonly MainMenuItemsSettingsViewModel parentViewModel;

		public IMvxCommand MoveUpCommand => new MvxCommand(MoveUp);

		public IMvxCommand MoveDownCommand => new MvxCommand(MoveDown);

		public MainMenuItemsSettingsGridRowViewModel(MainMenuItemsSettingsItem data, MvxObservableCollection<MainMenuItemsSettingsGridRowViewModel> gridRows, MainMenuItemsSettingsViewModel parentViewModel) : base(data)
		{
			this.gridRows = gridRows;
			this.parentViewModel = parentViewModel;
		}

		public void MoveUp()
		{
			int index = gridRows.IndexOf(this);
			// An index of 0 means the row is already first, and -1 means the row is not in the
			// collection; both end here.
			if (index <= 0)
			{
				return;
			}

			gridRows.Move(index, index - 1);

			parentViewModel.WasChanged = true;
		}

		public void MoveDown()
		{
			int index = gridRows.IndexOf(this);
			// With 3 rows, index 2 equals Count - 1, so the last row stops here.
			if (index >= gridRows.Count - 1)
			{
				return;
			}

			gridRows.Move(index, index + 1);

			parentViewModel.WasChanged = true;
		}
	}
}
