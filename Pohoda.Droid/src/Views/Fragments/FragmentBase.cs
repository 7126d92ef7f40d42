/*
 * Adds a view model typed as TViewModel to BaseFragment and asks that view model to start its data
 * initialization once the fragment's view has been created.
 */
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.Widget;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.ViewModels;
using View = Android.Views.View;
using MvvmCross.Platforms.Android.Views.AppCompat;
using Android.Views;
using Android.App;
using Pohoda.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Pohoda.Droid.Views.Fragments
{
    public abstract class FragmentBase<TViewModel> : BaseFragment where TViewModel : IViewModel
    {
        /// <summary>
        /// Hides the untyped property. Reading it throws InvalidCastException if the bound view
        /// model is not a TViewModel.
        /// </summary>
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            this.ViewModel.HandleDataInitializationAfterViewIsCreated();
        }
    }
}
