/*
 * Hosts a filter screen whose sections come from the view model's Filters list. Each section
 * object is matched at runtime to a registered view factory, inflated into the filters container
 * and bound through its own binding context. Building is tried from OnCreate, from OnViewModelSet
 * and on each Filters change notification, and it runs once, after the layout exists and the list
 * is non-empty. The check item runs UseFilterClickCommand, the cancel-styled up button runs
 * SetDefaultFilterClickCommand, and teardown clears every section binding and unhooks the property
 * handler.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterViewModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Droid.Views.BindingContext;
using Pohoda.Droid.Views.Filters.ViewFactories;
using Velsara.Common.Extensions;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Pohoda.Droid.Views.Filters
{
    [Activity
        (
            Theme = "@style/PohodaTheme.Base",
            LaunchMode = LaunchMode.SingleTop,
            ParentActivity = typeof(MainActivity),
            ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden
        )]
    public abstract class AgendaFilterActivityBase<TAgendaFilterModel> : AppCompatActivityBase<AgendaFilterViewModelBase<TAgendaFilterModel>>
        where TAgendaFilterModel : AgendaFilterModelBase, new()
    {
        /// <summary>
        /// Set before the first section is built and never reset, so later Filters notifications or
        /// lifecycle calls cannot inflate the sections twice.
        /// </summary>
        private bool areFiltersAdded;
        /// <summary>
        /// Holds one owner per built section, so that section's bindings can be cleared at
        /// teardown.
        /// </summary>
        private IList<IMvxBindingContextOwner> BindingContextOwners { get; } = new List<IMvxBindingContextOwner>();
        private Toolbar toolbar;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.activity_agenda_filters);
            
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            
            SetSupportActionBar(toolbar);
            
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_cancel);

            // The view model may not be set yet at this point; OnViewModelSet and the Filters
            // notification retry the build.
            AddFiltersIfPossible();
        }


        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // Subscribes before trying the build, so a Filters list assigned later still triggers
            // it.
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

            AddFiltersIfPossible();
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.Filters))
            {
                AddFiltersIfPossible();
            }
        }

        private void AddFiltersIfPossible()
        {
            if (CanAddFilters())
            {
                AddFilters();
            }
        }

        private bool CanAddFilters()
        {
            // Returns false when the view model or its Filters is null or empty, when sections
            // were already added, or when filters_container is not in the inflated layout yet.
            return ViewModel?.Filters?.Any() == true && !areFiltersAdded && FindViewById<LinearLayout>(Resource.Id.filters_container) != null;
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (toolbar != null)
            {
                toolbar.Title = Core.SharedStrings.Filter;
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var searchItem = menu.FindItem(Resource.Id.action_apply);

            // Inflates the menu only when the apply item is missing, so repeated calls do not add
            // it twice.
            if (searchItem == null)
            {
                MenuInflater.Inflate(Resource.Menu.agendafilters, menu);

                searchItem = menu.FindItem(Resource.Id.action_apply);
            }

            searchItem?.SetIcon(Resource.Drawable.ic_action_check_filter);

            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_cancel);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The apply item is consumed only when the command can run; otherwise it falls through
            // to the base handling.
            if (item.ItemId == Resource.Id.action_apply && ViewModel.UseFilterClickCommand.CanExecute(null))
            {
                ViewModel.UseFilterClickCommand.Execute(null);
                return true;
            }
            
            return base.OnOptionsItemSelected(item);
        }

        public override bool OnSupportNavigateUp()
        {
            CancelFilter();
            // The base up navigation is not called; resetting the filter is the only action taken
            // here.
            return false;
        }

        private void CancelFilter()
        {
            if (ViewModel.SetDefaultFilterClickCommand.CanExecute(null))
            {
                ViewModel.SetDefaultFilterClickCommand.Execute(null);
            }
        }

        private void AddFilters()
        {
            areFiltersAdded = true;
            var container = FindViewById<LinearLayout>(Resource.Id.filters_container);
            
            foreach (var filter in ViewModel.Filters)
            {
                // Closes the factory interface over the section's runtime type. For example, a
                // BusinessPartnerAddressFilterSectionViewModel looks up
                // IFilterSectionViewFactory<BusinessPartnerAddressFilterSectionViewModel>; a type
                // with no registration is skipped and gets no view.
                var adapterType = typeof (IFilterSectionViewFactory<>).MakeGenericType(filter.GetType());

                if (Mvx.IoCProvider.TryResolve(adapterType, out object uncastAdapter))
                {
                    var adapter = (IFilterSectionViewFactory) uncastAdapter;

                    var commonBindingContextOwner = new CommonBindingContextOwner(new MvvmCross.Platforms.Android.Binding.BindingContext.MvxAndroidBindingContext(this, this));
                    adapter.InflateSectionFilter(this, container, commonBindingContextOwner);
                    // The data context is assigned only after inflation, once the factory has
                    // attached its views to this owner.
                    commonBindingContextOwner.AndroidBindingContext.DataContext = filter;
                    
                    BindingContextOwners.Add(commonBindingContextOwner);
                }
            }
        }

        protected override void OnDestroy()
        {
            ClearAllSectionFilterBindings();
            RemoveViewModelPropertyChangedHandler();
            
            base.OnDestroy();
        }

        /// <summary>
        /// Runs the same cleanup as OnDestroy. A second run is harmless: the owner list is already
        /// empty, and removing a handler that is no longer subscribed does nothing.
        /// </summary>
        protected override void JavaFinalize()
        {
            ClearAllSectionFilterBindings();
            RemoveViewModelPropertyChangedHandler();
            
            base.JavaFinalize();
        }

        private void ClearAllSectionFilterBindings()
        {
            BindingContextOwners.ForEach(x => x.ClearAllBindings());
            BindingContextOwners.Clear();
        }

        private void RemoveViewModelPropertyChangedHandler()
        {
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            }
        }
    }
}
