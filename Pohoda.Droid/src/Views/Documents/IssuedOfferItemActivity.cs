/*
 * Registers the Android screen for one issued offer item. It adds no members, so its behaviour
 * comes from DocumentItemActivity, specialised by the offer document, offer item, item view model
 * and offer factory type arguments.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// Configuration changes for keyboard and rotation are handled in place, and the window resizes
    /// for the soft keyboard.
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
    public class IssuedOfferItemActivity : DocumentItemActivity<IssuedOffer, IssuedOfferItem,
        IssuedOfferItemViewModel, IssuedOfferFactory>
    {
    }
}
