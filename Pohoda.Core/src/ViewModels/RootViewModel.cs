/*
 * Root screen shown when a company is open. A static list of weak references lets CloseAll close
 * every registered screen that is still alive, then close the newest root and reset the registry.
 * Each time the view appears, it may first navigate to the user's default agenda. That happens
 * only on the first appearance, and only if the init parameters say a company is being opened. A
 * static semaphore serialises that navigation. It then runs a one-time currency-table warning and
 * the HTML dialogs meant for company opening.
 */
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Dialogs.Html;
using Pohoda.Core.Services.StartupAgenda;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.ViewModels.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels
{
    public class RootViewModel : ViewModelBase<NavigationParentItemDetail>
    {
        /// <summary>
        /// Weak references keep registration from holding view models in memory. A collected target
        /// reads as null and CloseAll skips it.
        /// </summary>
        protected static List<WeakReference> Models = new List<WeakReference>();
        /// <summary>
        /// Each constructor call overwrites this, so CloseAll only closes the most recently created
        /// root.
        /// </summary>
        private static RootViewModel lastInstance;
        /// <summary>
        /// Static with a count of 1, so default-agenda navigations from any instances run one at a
        /// time.
        /// </summary>
        private static readonly SemaphoreSlim NavigateToDefaultAgendaSemaphoreSlim = new SemaphoreSlim(1, 1);

        private bool firstTimeCurrenciesCheck = true;
        private bool firstTimeDefaultAgendaNavigation = true;

        public RootViewModel()
        {
            lastInstance = this;
        }

        public static async Task CloseAll()
        {
            foreach (var reference in Models)
            {
                // A target that is not a ViewModelBase<NavigationParentItemDetail> also becomes
                // null here and is skipped.
                var viewModel = reference.Target as ViewModelBase<NavigationParentItemDetail>;
                viewModel?.CloseSelf();
            }

            if (lastInstance != null)
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(lastInstance);
                lastInstance.DisposeIfDisposable();
            }

            // Reset after closing so later AddModelReference calls start a fresh registry.
            lastInstance = null;
            Models.Clear();
        }

        protected override async Task ViewAppearedAsync()
        {
            await base.ViewAppearedAsync();
            // The default-agenda navigation is awaited before the additional checks, so those
            // dialogs appear after it finishes.
            if (ShouldNavigateToUserDefaultAgenda())
            {
                await NavigateToUserDefaultAgenda();
            }

            await ExecuteAdditionalChecks();
        }

        private async Task NavigateToUserDefaultAgenda()
        {
            await NavigateToDefaultAgendaSemaphoreSlim.WaitAsync();
            try
            {
                await Mvx.IoCProvider.Resolve<IStartupAgendaService>().NavigateToUserDefaultAgenda();
            }
            finally
            {
                // Set in finally so that a failed navigation still counts as done and is not
                // retried on later appearances. The exception still propagates to
                // ViewAppearedAsync.
                firstTimeDefaultAgendaNavigation = false;
                NavigateToDefaultAgendaSemaphoreSlim.Release();
            }
        }

        private bool ShouldNavigateToUserDefaultAgenda()
        {
            if (firstTimeDefaultAgendaNavigation)
            {
                // Null InitParameters counts as false.
                return InitParameters?.IsCompanyBeingOpened ?? false;
            }
            return false;
        }

        private async Task ExecuteAdditionalChecks()
        {
            if (firstTimeCurrenciesCheck)
            {
                // Warns when the list is null or holds no currency other than the home one; a list
                // with only the home currency triggers it. The flag is cleared only when the
                // warning is shown, so the check repeats on each appearance until then.
                if (App.Session.Currencies is null || !App.Session.Currencies.Any(x => x.Guid != App.Session.HomeCurrency?.Guid))
                {
                    firstTimeCurrenciesCheck = false;
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Warning, SharedStrings.CurrencyTableIsEmpty);
                }
            }

            if (InitParameters?.IsCompanyBeingOpened ?? false)
            {
                // Cleared before the dialogs so they are shown once per opening.
                // ShouldNavigateToUserDefaultAgenda reads this flag earlier in ViewAppearedAsync,
                // so clearing it here does not affect that call.
                InitParameters.IsCompanyBeingOpened = false;
                var htmlDialogService = Mvx.IoCProvider.Resolve<IHtmlDialogAggregator>();
                await htmlDialogService.ShowDialogsOneByOneIfNeeded(htmlDialogService.GetHtmlDialogsToShowWhenCompanyOpened());
            }
        }

        public static void AddModelReference(ViewModelBase<NavigationParentItemDetail> model)
        {
            Models.Add(new WeakReference(model));
        }

        /// <summary>
        /// Stored in the same list. CloseAll acts on it only if the target casts to
        /// ViewModelBase&lt;NavigationParentItemDetail&gt;.
        /// </summary>
        public static void AddModelReference<TEntity, TInitParameter>(ListViewModelBase<TEntity, TInitParameter> model)
            where TEntity : DataMemberWithGuid, new()
            where TInitParameter : NavigationParentItemDetail, new()
        {
            Models.Add(new WeakReference(model));
        }
    }

    /// <summary>
    /// Marker attribute for classes; it carries no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RootViewModelAttribute : Attribute
    { }
}
