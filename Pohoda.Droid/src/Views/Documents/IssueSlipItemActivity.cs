/*
 * Activity for editing one issue slip item, with all behaviour coming from DocumentItemActivity
 * closed over the issue slip types.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using CoreStrings = Pohoda.Core.SharedStrings;
using Core = Pohoda.Core.Helpers;
using Data = Pohoda.Core.DataModels;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// Listing these configuration changes keeps Android from recreating the activity on rotation
    /// or keyboard changes, and AdjustResize resizes the window for the soft keyboard.
    /// </summary>
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize)]
    public class IssueSlipItemActivity : DocumentItemActivity<Data.Documents.IssueSlip, IssueSlipItem,
        IssueSlipItemViewModel, IssueSlipFactory>
    {
    }
}
