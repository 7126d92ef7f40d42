/*
 * Places a view model's layout inside the main activity. OnCreateView inflates the layout with
 * bindings, makes its toolbar the support action bar and hooks a drawer toggle into the activity's
 * drawer. The toggle is added as a drawer listener when the view is created and removed when the
 * view is destroyed. It is synced once the activity exists and receives configuration changes.
 * Subclasses supply the layout id and may override AddListeners and RemoveListeners, which run on
 * resume and pause only while a view model is set.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.AppCompat;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Pohoda.Droid.Views.Fragments
{
    public abstract class BaseFragment : MvxFragment
    {
        protected Toolbar Toolbar;
        protected MvxActionBarDrawerToggle DrawerToggle;
        protected View Root;

        protected abstract int FragmentId { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureSetupInitialized();
            base.OnCreateView(inflater, container, savedInstanceState);

            this.Root = this.BindingInflate(this.FragmentId, null);

            // The layout must contain a toolBarMain view. The casts that follow need the host
            // activity to be MainActivity and throw if it is not.
            Toolbar = this.Root.FindViewById<Toolbar>(Resource.Id.toolBarMain);
            ((MainActivity)Activity).SetSupportActionBar(Toolbar);
            ((MainActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            DrawerToggle = new MvxActionBarDrawerToggle(Activity, ((MainActivity)Activity).DrawerLayout, Toolbar, 2131755050, 2131755049);
            ((MainActivity)Activity).DrawerLayout.AddDrawerListener(DrawerToggle);

            return Root;
        }

        public override void OnDestroyView()
        {
            // Removing the listener keeps toggles from earlier views from piling up on the shared
            // drawer each time the view is recreated.
            if (DrawerToggle != null)
            {
                ((MainActivity)Activity)?.DrawerLayout?.RemoveDrawerListener(DrawerToggle);
            }

            base.OnDestroyView();
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            DrawerToggle.OnConfigurationChanged(newConfig);
        }

        [System.Obsolete]
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // SyncState runs once the activity exists, so the toggle's indicator matches the
            // drawer's current open or closed state.
            this.DrawerToggle.SyncState();
        }

        public override void OnResume()
        {
            base.OnResume();
            if (this.ViewModel != null)
            {
                this.AddListeners();
            }
        }

        public override void OnPause()
        {
            if (this.ViewModel != null)
            {
                this.RemoveListeners();
            }

            base.OnPause();
        }

        protected virtual void AddListeners()
        {
        }

        protected virtual void RemoveListeners()
        {
        }
    }
}
