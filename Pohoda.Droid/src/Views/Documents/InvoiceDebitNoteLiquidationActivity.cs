/*
 * Activity for a liquidation of an issued debit note, built entirely on the generic liquidation
 * activity base. Its item type argument is the corrective tax document item, the same one the
 * corrective tax document liquidation activity uses. The attribute setup matches the other
 * document activities.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Views;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    [global::Android.App.Activity(
        LaunchMode = LaunchMode.Standard,
        Theme = "@style/PohodaTheme.Base",
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity), WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public sealed class InvoiceDebitNoteLiquidationActivity : DocumentLiquidationActivityBase<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteLiquidation, IssuedInvoiceDebitNoteLiquidationViewModel>
    {
    }
}
