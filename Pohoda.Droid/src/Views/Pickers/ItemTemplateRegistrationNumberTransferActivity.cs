/*
 * Filterable picker for transferring registration numbers from item templates, with its own layout
 * and its own closing path through the view model.
 */
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.ItemTemplates;

namespace Pohoda.Droid.Views.Pickers
{
	[Android.App.Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = Android.Content.PM.LaunchMode.Standard,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden
			| Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
		ParentActivity = typeof(MainActivity))]
	public class ItemTemplateRegistrationNumberTransferActivity
		: FilterablePickerActivityBase<
			RegistrationNumberTransferGridRow,
			ItemTemplateRegistrationNumberTransferGridRowViewModel,
			ItemTemplateRegistrationNumberTransferViewModel,
			RegistrationNumberTransferAgendaFilterModel>
	{
		protected override int GetContentView() => Resource.Layout.activity_itemtemplate_serial_number_transfer;

		/// <summary>
		/// Replaces the base Close, which would call OnClosed and then the default back handling;
		/// back and up both reach this method through NavigateBack, so the view model's
		/// CloseCommand decides how the picker ends.
		/// </summary>
		protected override void Close()
		{
			ViewModel.CloseCommand.Execute();
		}
	}
}
