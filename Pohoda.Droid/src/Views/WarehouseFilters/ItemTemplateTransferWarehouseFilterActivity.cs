/*
 * Registers the warehouse filter activity for item template transfers, pairing its view model with
 * ItemTemplateTransferAgendaFilterModel; the grid, menu and closing behavior come from
 * WarehouseFilterActivityBase.
 */
using Android.App;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Warehouse;
using static Pohoda.Core.SharedStrings;

namespace Pohoda.Droid.Views.WarehouseFilters
{
    /// <summary>
    /// The base constrains the view model to WarehouseFilterViewModelBase over this filter model,
    /// which must implement IWarehouseNavigationSupportAgendaFilterModel, so both type arguments
    /// must match.
    /// </summary>
    [Activity(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = global::Android.Content.PM.LaunchMode.Standard,
        ParentActivity = typeof(MainActivity),
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize |
                               global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden
        //set as shown to disable landscape layout reload. otherwise when rotating screen, landscape layout is automatically reloaded
    )]
    public class ItemTemplateTransferWarehouseFilterActivity : WarehouseFilterActivityBase<ItemTemplateTransferWarehouseFilterViewModel, ItemTemplateTransferAgendaFilterModel>
    {
    }
}
