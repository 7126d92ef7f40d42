/*
 * Concrete picker that lists received orders for transfer into an issued invoice; all of its
 * behaviour comes from the received order picker base, with the target types fixed to
 * IssuedInvoice and IssuedInvoiceItem.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Droid.Views.Pickers
{
	[Android.App.Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = Android.Content.PM.LaunchMode.Standard,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden
			| Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
		ParentActivity = typeof(MainActivity))]
	public class ReceivedOrderIntoInvoicePickerActivity : ReceivedOrderPickerActivityBase<IssuedInvoice, IssuedInvoiceItem>
	{
	}
}
