using MvvmCross.Exceptions;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using System.Threading.Tasks;

namespace Pohoda.Core
{
    public class MphAppStart : MvxAppStart<LoginViewModel>
    {
        /// <summary>
        /// The login screen's steps (LoginViewModel.LoginStep) after the first, on which the API
        /// address and the credentials have been taken: Back signs out and returns to the first.
        /// </summary>
        public enum LoginStep
        {
            CustomApiUrl = 1,
            LoginAndPassword = 2
        }

        #region Private Fields

        private bool isStarted;

        #endregion

        #region Constructor

        public MphAppStart(IMvxApplication application, IMvxNavigationService navigationService) : base(application, navigationService)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Default Mvx AppStart starts application when app is first started i.e. also "resurrected" by OS (usually on Android). As a result we had various strange states when restarting
        /// App back to foreground in some cases. We modified this behaviour to start App only when first time.
        /// </summary>
        /// <param name="hint"></param>
        /// <returns></returns>
        protected override async Task NavigateToFirstViewModel(object hint = null)
        {
            // Ignores the call once the app has started, so an app restored by the OS does not
            // reopen login on top of its current state.
            if (isStarted)
            {
                return;
            }

            // The flag is set before navigating, so a failed navigation still blocks later
            // attempts until OnAppClosed resets it.
            isStarted = true;

            try
            {
                await NavigationService.Navigate<LoginViewModel, LoginViewModelInitParameters>(new LoginViewModelInitParameters());
            }
            catch (System.Exception exception)
            {
                // Wraps the exception with the view model name and rethrows it, so startup
                // failures still propagate.
                throw exception.MvxWrap(@"Problem navigating to ViewModel {0}", 
                    nameof(LoginViewModel));
            }
        }

        /// <summary>
        /// Must be called when the app closes, otherwise the next start never navigates.
        /// </summary>
        public void OnAppClosed() => isStarted = false;

        #endregion
    }
}
