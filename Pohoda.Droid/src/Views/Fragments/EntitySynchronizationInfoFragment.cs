/*
 * Shows the synchronization info view model as a cancelable MvvmCross dialog built from a bound
 * layout. Every time the dialog starts, it asks the view model to initialize its data, because the
 * view exists by then.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.CoordinatorLayout.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.ViewModels;

namespace Pohoda.Droid.Views.Fragments
{
    [MvxDialogFragmentPresentation(Cancelable = true)]
    [Register("EntitySynchronizationInfoFragment")]
    public class EntitySynchronizationInfoFragment : MvxDialogFragment<EntitySynchronizationInfoViewModel>
    {
        public EntitySynchronizationInfoFragment()
        {
        }

        /// <summary>
        /// Constructor the Android runtime uses to wrap an existing Java object with a managed
        /// instance.
        /// </summary>
        protected EntitySynchronizationInfoFragment(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater,
                                          ViewGroup container,
                                          Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            return this.BindingInflate(Droid.Resource.Layout.FragmentEntitySynchronizationInfo, null);
        }

        public override void OnStart()
        {
            base.OnStart();

            // Runs on every OnStart, so it fires again whenever the dialog becomes visible, not
            // only the first time.
            ViewModel.HandleDataInitializationAfterViewIsCreated();
        }
    }
}
