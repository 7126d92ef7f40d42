/*
 * Item template picker built on the filterable picker base, with its grid row, view model and
 * filter model types fixed; only the layout is its own.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.ItemTemplates;

namespace Pohoda.Droid.Views.Pickers
{
	[Android.App.Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = Android.Content.PM.LaunchMode.Standard,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden
			| Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
		ParentActivity = typeof(MainActivity))]
	public class ItemTemplatePickerActivity
		: FilterablePickerActivityBase<ItemTemplate,
			ItemTemplateTransferGridRowViewModel,
			ItemTemplatePickerViewModel,
			ItemTemplateTransferAgendaFilterModel>
	{
		/// <summary>
		/// Only this layout differs; menu, filter, scanner and warehouse navigation come from the
		/// filterable picker base.
		/// </summary>
		protected override int GetContentView() => Resource.Layout.activity_itemtemplate_transfer;
	}
}
