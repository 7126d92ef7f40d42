/*
 * Gives an editable detail tab a way to report input errors. When the view is created it inflates
 * a bound layout and collects every text field in the view tree. On request it checks those fields
 * for a non-blank Error, focuses the first one and, for plain text views, shows that error in an
 * alert. While the fragment is resumed it listens to the view model's PropertyChanged and passes
 * each change to a hook that subclasses can override. OnCreateView is sealed and rebuilds the
 * field list before the AdditionalViewCreation hook runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.InitParameters;
using Velsara.Common.Extensions;
using MvvmCross;

namespace Pohoda.Droid.Views.Fragments
{
    public abstract class EditableChildTabFragmentBase<TData, TChildViewModel, TDetailViewModel, TInitParameter> : MvxFragment<TChildViewModel>, IDetailCheckableFragment
        where TData : RecordBase, new()
        where TChildViewModel : ChildViewModelBase<TDetailViewModel>
        where TDetailViewModel : TabbedEditableViewModelBase<TData, TInitParameter>
        where TInitParameter : DetailViewModelInitParameterBase, new()
    {
        /// <summary>
        /// Holds every non-group TextView of the inflated layout, in layout order. OnCreateView
        /// refills it, and CheckFragmentForErrors scans it.
        /// </summary>
        private List<TextView> ErrorProneFields { get; } = new List<TextView>();

        protected abstract int LayoutId { get; }

        /// <summary>
        /// Returns false when no collected field has an error text. Returns true whenever one has,
        /// even when the fragment is detached from its activity, in which case it neither focuses
        /// the field nor shows an alert.
        /// </summary>
        public async Task<bool> CheckFragmentForErrors()
        {
            var firstViewWithError = ErrorProneFields.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.Error));
            if (firstViewWithError == null)
            {
                return false;
            }

            if (Activity == null)
            {
                return true;
            }

            // Focus is requested 200 ms later through the view's own message queue, not at once.
            firstViewWithError.PostDelayed(() => firstViewWithError.RequestFocus(), 200);

            // if there is an error and its type is TextView or AppCompatTextView
            if (firstViewWithError.GetType().In(typeof(TextView), typeof(AppCompatTextView)))
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(firstViewWithError.Error);
            }

            return true;
        }

        public sealed override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                          Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var createdView = this.BindingInflate(LayoutId, null);
            // OnCreateView can run more than once for the same fragment instance, so the list is
            // emptied first to drop views from an earlier layout.
            ErrorProneFields.Clear();
            if (createdView is ViewGroup root)
            {
                InitializeAllErrorProneFieldList(root);
            }

            AdditionalViewCreation(createdView);

            return createdView;
        }

        protected virtual void AdditionalViewCreation(View view)
        {
        }

        /// <summary>
        /// Walks the tree depth first in child order, so "first" in CheckFragmentForErrors means
        /// first in layout order. View groups are only descended into and are never added
        /// themselves.
        /// </summary>
        private void InitializeAllErrorProneFieldList(ViewGroup viewGroup)
        {
            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                var viewForChild = viewGroup.GetChildAt(i);
                if (viewForChild is ViewGroup childGroup)
                {
                    InitializeAllErrorProneFieldList(childGroup);
                }
                else if (viewForChild is TextView textView)
                {
                    ErrorProneFields.Add(textView);
                }
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Ensures the setup is initialized before the base fragment's OnCreate runs.
            this.EnsureSetupInitialized();
            base.OnCreate(savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handlers are attached on each resume and detached on each pause, so the fragment
            // holds exactly one subscription while it is visible.
            AddEventHandlers();
        }

        public override void OnPause()
        {
            // Detached before base.OnPause, so the view model stops calling into the fragment once
            // it is paused.
            RemoveEventHandlers();

            base.OnPause();
        }

        protected virtual void AddEventHandlers()
        {
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        protected virtual void RemoveEventHandlers()
        {
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }

        /// <summary>
        /// Left empty so that subclasses can react to view model property changes by overriding it.
        /// </summary>
        protected virtual void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
        }
    }
}
