/*
 * Registers the Android screen for one advance invoice tax document item. It declares no members,
 * so all behaviour comes from DocumentItemActivity, specialised here by the document type, item
 * type, item view model and data factory passed as type arguments.
 */
using Android.App;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// ConfigurationChanges keeps the activity alive through rotation and keyboard changes instead
    /// of recreating it, and AdjustResize resizes the window when the soft keyboard opens.
    /// </summary>
    [global::Android.App.ActivityAttribute(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = global::Android.Content.PM.LaunchMode.Standard,
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Keyboard |
                               global::Android.Content.PM.ConfigChanges.KeyboardHidden |
                               global::Android.Content.PM.ConfigChanges.Orientation |
                               global::Android.Content.PM.ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity),
        WindowSoftInputMode = global::Android.Views.SoftInput.AdjustResize)]
    public sealed class AdvanceInvoiceTaxDocumentItemActivity : DocumentItemActivity<AdvanceInvoiceTaxDocument,
        AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentItemViewModel, AdvanceInvoiceTaxDocumentFactory>
    {
    }
}
