/*
 * Picker for advance invoices to deduct, with its own layout, load-more turned off and the view
 * model's BpText shown as the toolbar subtitle.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Pickers
{
	[Android.App.Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = Android.Content.PM.LaunchMode.Standard,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden
			| Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
		ParentActivity = typeof(MainActivity))]
	public class DeductionPickerActivity : PickerActivityBase<AdvanceInvoice, AdvanceInvoiceDeductionPickerViewModel, NavigationParentItemDetail>
	{
		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);

			// Read once, after base.OnCreate; a later change to BpText does not update the
			// subtitle.
			Toolbar.Subtitle = ViewModel.BpText;
		}

		/// <summary>
		/// Turns off the list base's load-more support for this picker.
		/// </summary>
		protected override bool IsLoadMoreSupported => false;

		protected override int GetContentView() => Resource.Layout.activity_deduction_picker;
	}
}
