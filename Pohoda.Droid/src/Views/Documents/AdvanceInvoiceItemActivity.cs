/*
 * Declares the screen for one advance invoice item, with all behaviour taken from the generic
 * document item activity through its type arguments and the same activity attributes as the other
 * document screens.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.DataFactory;

namespace Pohoda.Droid.Views.Documents
{
    [Activity(Theme = "@style/PohodaTheme.Base",
        LaunchMode = LaunchMode.Standard,
        WindowSoftInputMode = SoftInput.AdjustResize,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity))]
    public sealed class AdvanceInvoiceItemActivity : DocumentItemActivity<AdvanceInvoice, AdvanceInvoiceItem,
        AdvanceInvoiceItemViewModel, AdvanceInvoiceFactory>
    {
    }
}
