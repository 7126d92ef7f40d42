/*
 * Registers the Android screen for one debit note item. It has an empty body, so its behaviour is
 * entirely that of DocumentItemActivity, specialised by the debit note document, the corrective
 * tax document item type, the item view model and the factory.
 */
using Android.App;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// The activity handles rotation and keyboard changes itself instead of being recreated, and
    /// its window resizes when the soft keyboard appears.
    /// </summary>
    [global::Android.App.ActivityAttribute(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = global::Android.Content.PM.LaunchMode.Standard,
        ConfigurationChanges =
            global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden |
            global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity),
        WindowSoftInputMode = global::Android.Views.SoftInput.AdjustResize
    )]
    public class IssuedInvoiceDebitNoteItemActivity : DocumentItemActivity<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceDebitNoteItemViewModel, IssuedInvoiceDebitNoteFactory>
    {
        
    }
}
