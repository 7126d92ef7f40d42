/*
 * Base for warehouse filter screens that show navigation items in a two-column grid without
 * dividers. It installs its own toolbar without an up caret and adds an apply item to the options
 * menu. Any options item, the back key and up navigation are all routed to ViewModel.Close.
 */
using Android.Content;
using Android.Content.PM;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Warehouse;

namespace Pohoda.Droid.Views.WarehouseFilters
{
    public abstract class WarehouseFilterActivityBase<TFilterViewModel, TFilterModel> : ListActivityBase<WarehouseHolder, TFilterViewModel, NavigationParentItemDetail>
        where TFilterViewModel : WarehouseFilterViewModelBase<TFilterModel>
        where TFilterModel : IWarehouseNavigationSupportAgendaFilterModel
    {
        protected override bool ShouldAddItemDivider => false;

        protected override int GetContentView() => Resource.Layout.fragment_navigation_list;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            //set custom toolbar to fix freeze on orientation change bug
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            //and disable toolbar up caret (enabled by default in menu navigator config)
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);
        }

        /// <summary>
        /// Lays the items out in two columns.
        /// </summary>
        protected override LinearLayoutManager GetLayoutManager() => new MvxGuardedGridLayoutManager(this, 2);

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var applyFilter = menu.FindItem(Resource.Id.action_filter_apply);

            // Inflated only when absent, so a rebuilt menu keeps a single apply item; its icon is
            // set to the save icon on every call.
            if (applyFilter == null)
            {
                MenuInflater.Inflate(Resource.Menu.filter_apply, menu);
                applyFilter = menu.FindItem(Resource.Id.action_filter_apply);
            }

            applyFilter?.SetIcon(Resource.Drawable.ic_save_white_24dp);
            
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The item id is not checked: every item, apply included, closes through the view
            // model.
            OnBackPressed();

            return true;
        }

        public override void OnBackPressed() => ViewModel.Close();

        public override bool OnSupportNavigateUp()
        {
            OnBackPressed();

            // Closes through the view model and reports false to the framework instead of
            // completed navigation.
            return false;
        }
    }
}
