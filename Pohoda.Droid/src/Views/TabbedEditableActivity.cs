/*
 * Base for tabbed detail screens that show and edit a record. OnCreate makes sure MvvmCross setup
 * has run, inflates the subclass layout, requires a root view, sets up the toolbar and lets the
 * subclass find its views. It then calls EnableUI, which by default passes false to
 * EnableUISpecific. While listeners are registered, the view model can hide the keyboard, report
 * errors and request a tab through delegate properties that this class sets and clears. Once the
 * options menu exists, back and up go through a discard dialog; before that, back leaves directly
 * after notifying the view model.
 */
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager2.Widget;
using MvvmCross;
using MvvmCross.Core;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.InitParameters;
using Pohoda.Droid.Helpers;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Pohoda.Droid.Views
{
    public abstract class TabbedEditableActivity<TData, TDetailViewModel, TInitParameter> : AppCompatActivityBase<TDetailViewModel> where TData : RecordBase, new()
                                                                                   where TDetailViewModel : TabbedEditableViewModelBase<TData, TInitParameter>
                                                                                   where TInitParameter : DetailViewModelInitParameterBase, new()
    {
        /// <summary>
        /// Set to true only in OnCreateOptionsMenu; until then OnBackPressed skips the discard
        /// dialog.
        /// </summary>
        protected bool IsCancelButtonEnabled;
        /// <summary>
        /// The view with id root in the subclass layout; OnCreate throws if the layout has none.
        /// </summary>
        public View Root;
        protected virtual bool ShouldShowSaveEditActionMenu { get; set; } = true;

        public const int ActionMenuId = 999;

        private Toolbar toolbar;

        protected abstract void InitUISpecific(Bundle bundle);

        protected abstract void EnableUISpecific(bool isEnabled);

        protected abstract int GetLayoutId();

        protected virtual void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Setup is ensured before base.OnCreate, because MvxActivity creation depends on an
            // initialized MvvmCross setup.
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            base.OnCreate(savedInstanceState);
            SetContentView(GetLayoutId());
            Root = FindViewById(Resource.Id.root);

            if (Root is null)
            {
                // The message names the layout id, record type and view-model type, so the
                // subclass with the faulty layout can be identified.
                throw new InvalidOperationException("DetailActivity musi mít ROOT - " + GetLayoutId() + " - " + typeof(TData).Name + " -  " + typeof(TDetailViewModel).Name);
            }
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Runs after the toolbar is installed, so subclasses such as DocumentAddressActivity
            // can set the toolbar title here.
            InitUISpecific(savedInstanceState);

            EnableUI();
        }

        protected virtual void EnableUI()
        {
            EnableUISpecific(false);
        }

        protected virtual void NotifyError()
        {
        }

        /// <summary>
        /// Called by AppCompatActivityBase when the view model is set or the activity resumes; base
        /// registration runs first.
        /// </summary>
        protected override void RegisterViewModelListeners()
        {
            base.RegisterViewModelListeners();

            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            ViewModel.HideKeyboardAction = HideKeyboard;
            ViewModel.NotifyErrorAction = NotifyError;
            ViewModel.ActivateTabAction = ViewModelOnActivateTabEvent;
        }

        /// <summary>
        /// The delegates are cleared before the base call, so a paused activity no longer receives
        /// keyboard, error or tab requests.
        /// </summary>
        protected override void UnregisterViewModelListeners()
        {
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            ViewModel.HideKeyboardAction = null;
            ViewModel.NotifyErrorAction = null;
            ViewModel.ActivateTabAction = null;

            base.UnregisterViewModelListeners();

        }

        protected virtual void ViewModelOnActivateTabEvent(int tabIndex)
        {
        }

        private void HideKeyboard()
        {
            ActionHelper.HideKeyboardFrom(this);
        }



        //Only 2-page tabs now supported,all others get killed to reduce unnecessary trafic and save memory.
        protected void SetViewPagerOffScreenPageLimit(ViewPager2 viewPager)
        {
            // Pages more than two positions from the current page are not kept alive.
            viewPager.OffscreenPageLimit = 2;
        }

        public override bool OnSupportNavigateUp()
        {
            // Navigation is left to OnBackPressed, which may show a discard dialog first.
            OnBackPressed();
            return false;
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // Both the main-fab item and the edit-mode item run the same command, and only when it
            // can execute; otherwise the base handler decides.
            if ((item.ItemId == Resource.Id.action_mainfab || item.ItemId == Resource.Id.action_edit_mode) && ViewModel.MainFabCommand.CanExecute(null))
            {
                ViewModel.MainFabCommand.Execute(null);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }


        public override async void OnBackPressed()
        {
            // Example: if back is pressed before the options menu exists, the activity goes
            // straight to NavigateBack. After the menu exists, the dialog is shown, and confirming
            // runs DiscardChanges, which by default also navigates back.
            if (IsCancelButtonEnabled)
            {
                if (await CanDiscardChanges())
                {
                    DiscardChanges();
                }
            }
            else
            {
                NavigateBack();
            }
        }

        /// <summary>
        /// Unlike the check in MenuItemsSettingsActivity, this asks every time. It is virtual, so
        /// subclasses can skip the dialog when nothing changed.
        /// </summary>
        protected virtual async Task<bool> CanDiscardChanges()
        {
            var confirmChoice = new Core.Services.DialogChoice { ButtonText = SharedStrings.DialogConfirmDiscard };
            var otherChoice = new Core.Services.DialogChoice { ButtonText = SharedStrings.DialogCancelDiscard };

            return await Mvx.IoCProvider.Resolve<Core.Services.IUserInteractionService>().ShowDecisionDialogAsync(string.Empty, SharedStrings.WarningDataLost, otherChoice, confirmChoice) == confirmChoice;
        }

        /// <summary>
        /// Override point for undoing edits before leaving; the default only navigates back.
        /// </summary>
        protected virtual void DiscardChanges()
        {
            NavigateBack();
        }

        protected async void NavigateBack()
        {
            // The view model is told it closed before the base back handling finishes the
            // activity.
            ViewModel.OnClosed();
            base.OnBackPressed();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Reuses an action_mainfab item already in the menu, for example one a subclass added
            // before calling base, and inflates menu_main_fab only when it is missing.
            var actionEditSaveMenuItem = menu.FindItem(Resource.Id.action_mainfab);

            if (actionEditSaveMenuItem is null)
            {
                MenuInflater.Inflate(Resource.Menu.menu_main_fab, menu);
                actionEditSaveMenuItem = menu.FindItem(Resource.Id.action_mainfab);
            }

            // The edit/save icon is set whether the item was found or inflated.
            actionEditSaveMenuItem?.SetIcon(Resource.Drawable.avd_edit_save);

            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.close);

            // From now on, back presses show the discard dialog.
            IsCancelButtonEnabled = true;

            return base.OnCreateOptionsMenu(menu);
        }
    }
}
