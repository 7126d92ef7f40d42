/*
 * Activity for editing one received invoice item; DocumentItemActivity supplies all behaviour,
 * closed over the received invoice, its item, item view model and factory types.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using Core = Pohoda.Core.Helpers;
using Data = Pohoda.Core.DataModels;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// LaunchMode.Multiple lets a new instance be created each time the activity is started.
    /// </summary>
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize)]
    public class ReceivedInvoiceItemActivity : DocumentItemActivity<Data.Documents.ReceivedInvoice,
        ReceivedInvoiceItem, ReceivedInvoiceItemViewModel, ReceivedInvoiceFactory>
    {
    }
}
