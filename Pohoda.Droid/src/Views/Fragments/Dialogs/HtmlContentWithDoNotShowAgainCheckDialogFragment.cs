/*
 * Shows HTML from the view model in a WebView, hidden behind a progress bar until the page
 * finishes loading or three seconds after resume, whichever comes first. The one-shot flag
 * isHtmlContentDisplayed is shared by the load callback, the timer and OnDestroy, so the swap
 * happens at most once. A nested WebViewClient keeps a back-reference to the fragment. It reports
 * when the page has finished, and it sends every tapped link either to the dialog navigation
 * service or to an external app. Show also recovers from a failed transaction by re-adding the
 * dialog through the current top activity.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Fragment.App;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Dialogs.Html;
using Pohoda.Core.ViewModels.Dialogs;
using Velsara.Common;
using Velsara.Common.Extensions;
using Uri = Android.Net.Uri;

namespace Pohoda.Droid.Views.Fragments.Dialogs
{
    [MvxDialogFragmentPresentation(Cancelable = true)]
    [Register("HtmlContentWithDoNotShowAgainCheckDialogFragment")]
    public class HtmlContentWithDoNotShowAgainCheckDialogFragment
        : MvxDialogFragment<HtmlContentWithDoNotShowAgainCheckDialogViewModel>
    {
        /// <summary>
        /// This is the delay after OnResume before the content is revealed, even if OnPageFinished
        /// has not fired yet.
        /// </summary>
        private const int HtmlContentDisplayTimeoutInSeconds = 3;
        private WebView webView;
        private ProgressBar progressBar;

        /// <summary>
        /// OnCreateView resets this flag. DisplayHtmlContent and OnDestroy set it, so whichever of
        /// load-finished and timeout comes second does nothing.
        /// </summary>
        private bool isHtmlContentDisplayed;


        public override int Show(FragmentTransaction transaction, string tag)
        {
            // Ignore exception "FragmentManager is already executing transactions" anyway (preventing app crash). Display of dialog after app is restored to foreground - but in acceptable time.
            try
            {
                return base.Show(transaction, tag);
            }
            catch (Java.Lang.IllegalStateException exception)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(exception, $"{nameof(Show)}() - trying to patch."));

                var fragmentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity as FragmentActivity;
                var newFragmentManager = fragmentActivity?.SupportFragmentManager;
                // CommitAllowingStateLoss returns the commit id. The result is 0 when the top
                // activity is not a FragmentActivity or has no fragment manager.
                return newFragmentManager?.BeginTransaction().Add(this, tag)?.CommitAllowingStateLoss() ?? 0;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // The view is inflated with no parent and bound to ViewModel, so the layout's bindings
            // read the dialog view model.
            var view = this.BindingInflate(Resource.Layout.fragment_dialog_html, null);

            isHtmlContentDisplayed = false;

            webView = view.FindViewById<WebView>(Resource.Id.htmlDialogWebView);

            progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            // The WebView starts hidden while the progress bar shows, and DisplayHtmlContent later
            // swaps the two.
            webView.Visibility = ViewStates.Gone;

            var encoding = Encoding.UTF8;

            // The client gets this fragment so that its OnPageFinished can call
            // DisplayHtmlContent.
            webView.SetWebViewClient(new HtmlContentDialogWebClient(this));

            webView.Settings.DefaultTextEncodingName = encoding.WebName;

            // Empty or whitespace-only ContentHtml returns a null view, and nothing is loaded into
            // the WebView.
            if (ViewModel.ContentHtml.IsNullOrWhiteSpace())
            {
                return null;
            }

            // Base64 of the UTF-8 bytes needs no URL escaping of characters such as '%' or '#'.
            // The charset in the MIME type then tells the WebView to decode the bytes as UTF-8.
            var content = Convert.ToBase64String(encoding.GetBytes(ViewModel.ContentHtml));
            webView.LoadData(content, $"text/html; charset={encoding.WebName}", "base64");

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();

            // Have to change layout at this point, do not override OnCreateDialog.

            Dialog.Window?.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        /// <summary>
        /// This swaps the progress bar for the WebView. It is reached from both OnPageFinished and
        /// the timeout, and only the first call changes anything.
        /// </summary>
        private void DisplayHtmlContent()
        {
            if (isHtmlContentDisplayed)
            {
                return;
            }

            isHtmlContentDisplayed = true;

            webView.Visibility = ViewStates.Visible;
            progressBar.Visibility = ViewStates.Gone;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Each resume starts a new timer. Once the flag is set, later timers return early in
            // DisplayHtmlContent.
            EnsureHtmlContentDisplayedAfterTimeout();
        }

        /// <summary>
        /// OnResume starts this without awaiting it. After the delay it calls DisplayHtmlContent,
        /// which does nothing if the page has already finished or the fragment was destroyed.
        /// </summary>
        private async void EnsureHtmlContentDisplayedAfterTimeout()
        {
            await Task.Delay(TimeSpan.FromSeconds(HtmlContentDisplayTimeoutInSeconds));

            DisplayHtmlContent();
        }

        public override void OnDestroy()
        {
            // trigger close timeout task finish - no matter if HTML content was displayed
            isHtmlContentDisplayed = true;

            base.OnDestroy();
        }


        #region Helper classes

        /// <summary>
        /// Keeps link navigation out of the dialog's WebView and tells the parent fragment when the
        /// page has loaded.
        /// </summary>
        private class HtmlContentDialogWebClient
            : WebViewClient
        {
            private readonly HtmlContentWithDoNotShowAgainCheckDialogFragment parentFragment;

            public HtmlContentDialogWebClient(HtmlContentWithDoNotShowAgainCheckDialogFragment webView)
            {
                parentFragment = webView;
            }

            /// <summary>
            /// Returning true stops the WebView from loading the request itself, and the link is
            /// handed off instead.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
            {
                OpenWebInDefaultBrowser(view, request.Url);
                return true;
            }

            [System.Obsolete("deprecated")]
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                try
                {
                    var uri = Uri.Parse(url);

                    OpenWebInDefaultBrowser(view, uri);
                    return true;
                }
                catch (Exception exception)
                {
                    LogProvider.ErrorLog.LogError(
                        LoggedError.Create(exception, $"{nameof(ShouldOverrideUrlLoading)}() - parse url address and open in default browser failed."));
                }

                return false;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);

                // A finished load reveals the content at once instead of waiting for the timeout.
                parentFragment.DisplayHtmlContent();
            }


            /// <summary>
            /// The dialog navigation service is tried first. If it can handle the URI string, this
            /// dialog's view model is closed and the service navigates. Otherwise an ACTION_VIEW
            /// intent goes to whichever app handles the URI, for example a browser for an http
            /// link. When the WebView has no context, nothing is opened.
            /// </summary>
            private void OpenWebInDefaultBrowser(WebView view, Uri uri)
            {
                var uriString = uri.ToString();

                var dialogNavigationService = Mvx.IoCProvider.Resolve<IDialogNavigationService>();

                if (dialogNavigationService.CanNavigate(uriString))
                {
                    parentFragment.ViewModel.CloseSelf();
                    dialogNavigationService.Navigate(uriString);
                    return;
                }

                var intent = new Intent(Intent.ActionView, uri);
                view.Context?.StartActivity(intent);
            }
        }
        #endregion
    }
}
