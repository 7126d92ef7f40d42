// The phone in a person's hands: the program started as the host starts it (examples/AndroidHost: the
// launcher activity, the program's own presenter and activities), and what a person does on its screens.
// Every job test drives the program through it.
//   Start(dataFolder)          starts the program with its data folder there, as a new process; returns at the login screen
//   Launch()                   taps the program's icon again (after it was closed), returns at the login screen
//   Back()                     presses the back key on the activity in front (once it is resumed and the main thread has done its posted work)
//   Activity                   the activity in front
//   Screen<TActivity>()        waits until an activity of that type is in front and resumed (a screen closed in front of it
//                              brings it back a moment later), and returns it
//   Shown<TViewModel>()        waits until a view (activity or shown fragment) of that view model is shown and its data
//                              is loaded, and returns the view model
//   View<TView>(id)            waits until the view with that Resource.Id is shown on the resumed activity in front (the top
//                              dialog first, then the fragment shown last, then the activity)
//   Type(id, text)             types the text into an edit text, in place of what it held, once it takes input (enabled)
//   Tap(id), TapText(text)     taps a view; TapText taps the shown view that shows the text (a menu row built in code);
//                              a tap on a view that takes none lands on the view around it (a list row)
//   Pick(id, position)         picks a row of a list (spinner, list view, recycler view)
//   TapMenu(id), TapMenu(title) taps an item of the popup menu shown, else of the options menu of the activity in front
//                              (its sub-menus' items too)
//   Search(text)               types the text into the search field of the options menu and submits it
//   Text(id), Error(id)        the text a view shows, the error shown at a field
//   Message                    the message shown at the bottom of the screen (snackbar), null while none
//   Dialog()                   waits for a dialog and returns it; Answer(button) taps one of its buttons
//   Until(condition, what)     waits until the condition holds, read once the main thread has done its posted work; fails the test after a minute
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidHost;
using AndroidX.Fragment.App;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Pohoda.Core;
using Pohoda.Droid;
using Xunit;

namespace Enterprise.Tests.Phone
{
    public sealed class Phone
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(1);

        public string DataFolder { get; }

        private Phone(string dataFolder) { DataFolder = dataFolder; }

        private static ResumedActivities resumed;

        /// <summary>Starts the program as Android starts it in a new process, its data folder (HOME) there.</summary>
        public static Phone Start(string dataFolder)
        {
            var application = (Android.App.Application)Android.App.Application.Context; // the host's application sets its own HOME first
            if (resumed == null)
                application.RegisterActivityLifecycleCallbacks(resumed = new ResumedActivities());
            Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", dataFolder);
            MvxIoCContainer.Reset();
            var phone = new Phone(dataFolder);
            phone.Launch();
            return phone;
        }

        public void Launch() => Assert.True(Host.StartApp(activity => { }) != null, "The login screen was not shown.");

        public Activity Activity => Xamarin.Essentials.Platform.CurrentActivity;

        /// <summary>The back key, once the main thread has done the work posted to it and the work that this posted (a change raised there makes the menu again).</summary>
        public void Back()
        {
            Until(() => IsResumed(Activity), "the screen in front resumed");
            Idle();
            Activity.OnBackPressed();
        }

        private static void Idle()
        {
            if (Android.OS.Looper.MainLooper.IsCurrentThread)
                return;
            var idle = new ManualResetEventSlim();
            var main = new Android.OS.Handler(Android.OS.Looper.MainLooper);
            main.Post(() => main.Post(idle.Set));
            Assert.True(idle.Wait(Timeout), "The main thread stayed busy.");
        }

        public TActivity Screen<TActivity>() where TActivity : Activity
        {
            TActivity found;
            do
            {
                found = null;
                Until(() => (found = Activity as TActivity) != null && IsResumed(found), typeof(TActivity).Name + " in front");
                Idle(); // its fragments resumed after it
            }
            while (Activity != found); // another screen came in front meanwhile
            return found;
        }

        private static bool IsResumed(Activity activity) => activity != null && resumed.Contains(activity);

        /// <summary>The activities that Android has resumed and not paused since (only those take a person's taps).</summary>
        private sealed class ResumedActivities : Java.Lang.Object, Android.App.Application.IActivityLifecycleCallbacks
        {
            private readonly HashSet<Activity> activities = new HashSet<Activity>();

            public bool Contains(Activity activity) { lock (activities) return activities.Contains(activity); }

            public void OnActivityResumed(Activity activity) { lock (activities) activities.Add(activity); }
            public void OnActivityPaused(Activity activity) { lock (activities) activities.Remove(activity); }
            public void OnActivityDestroyed(Activity activity) { lock (activities) activities.Remove(activity); }
            public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState) { }
            public void OnActivityStarted(Activity activity) { }
            public void OnActivityStopped(Activity activity) { }
            public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState) { }
        }

        public TViewModel Shown<TViewModel>() where TViewModel : class, IMvxViewModel
        {
            TViewModel viewModel = null;
            Until(() => (viewModel = Views(Activity).Select(view => view.ViewModel).OfType<TViewModel>().LastOrDefault()) != null, typeof(TViewModel).Name + " shown");
            if (viewModel is Pohoda.Core.ViewModels.IViewModel)
            {
                Task loaded = ((dynamic)viewModel).RegisterEventForProcessingAfterViewInitialized((Action)(() => { }));
                Assert.True(loaded.Wait(Timeout), typeof(TViewModel).Name + " did not load its data. " + Shows());
            }
            Until(() => !SyncManager.Instance.IsBusy, "the synchronization to end");
            return viewModel;
        }

        /// <summary>The activity's view and the views of its fragments shown (their child fragments too).</summary>
        private static IEnumerable<IMvxView> Views(Activity activity)
        {
            if (activity is IMvxView view)
                yield return view;
            var fragments = new Queue<Fragment>((activity as FragmentActivity)?.SupportFragmentManager.Fragments ?? new List<Fragment>());
            while (fragments.Count > 0)
            {
                var fragment = fragments.Dequeue();
                if (fragment is IMvxView fragmentView && fragment.IsAdded)
                    yield return fragmentView;
                foreach (var child in fragment.ChildFragmentManager.Fragments)
                    fragments.Enqueue(child);
            }
        }

        public TView View<TView>(int id) where TView : View
        {
            TView found = null;
            Until(() => IsResumed(Activity) && (found = Find(id) as TView) != null && IsShown(found), "view " + id + " shown");
            return found;
        }

        /// <summary>The top dialog's view first, then that of the fragment shown last, then the activity's.</summary>
        private View Find(int id) =>
            Android.App.Dialog.Showing.Reverse().Select(dialog => dialog.FindViewById<View>(id)).FirstOrDefault(view => view != null)
            ?? Views(Activity).OfType<Fragment>().Reverse().Select(fragment => fragment.View?.FindViewById<View>(id)).FirstOrDefault(view => view != null)
            ?? Activity?.FindViewById(id);

        private static bool IsShown(View view)
        {
            for (; view != null; view = view.Parent)
                if (view.Visibility != ViewStates.Visible)
                    return false;
            return true;
        }

        /// <summary>Typed on the main thread, where Android hands a person's keys to the view (typed off it, a binding writing the view there could drop the typed text).</summary>
        public void Type(int id, string text)
        {
            var view = View<EditText>(id);
            Until(() => view.Enabled, "view " + id + " enabled");
            Exception failed = null;
            var done = new ManualResetEventSlim();
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                try { view.Text = text; }
                catch (Exception e) { failed = e; }
                finally { done.Set(); }
            });
            Assert.True(done.Wait(Timeout), "The main thread stayed busy.");
            if (failed != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(failed);
        }

        public void Tap(int id) => Tap(View<View>(id));

        /// <summary>A tap lands on the view, or on the nearest view around it that takes taps (a list row around its text).</summary>
        private void Tap(View view)
        {
            Until(() => view.Enabled, "view " + view.Id + " enabled");
            for (var target = view; target != null && !target.PerformClick(); target = target.Parent)
            {
            }
        }

        public void TapText(string text)
        {
            TextView found = null;
            Until(() => IsResumed(Activity) && (found = TextViews(Activity?.Window.DecorView).LastOrDefault(view => view.Text == text && IsShown(view))) != null, "\"" + text + "\" shown");
            Tap(found);
        }

        private static IEnumerable<TextView> TextViews(View view)
        {
            if (view is TextView text)
                yield return text;
            for (var i = 0; view is ViewGroup group && i < group.ChildCount; i++)
                foreach (var child in TextViews(group.GetChildAt(i)))
                    yield return child;
        }

        public void Pick(int id, int position)
        {
            var list = View<View>(id);
            switch (list)
            {
                case Spinner spinner:
                    spinner.SetSelection(position);
                    break;
                case ListView listView:
                    listView.PerformItemClick(null, position, position);
                    break;
                case ViewGroup rows:
                    View row = null;
                    Until(() => (row = rows.GetChildAt(position)) != null, "row " + position + " of view " + id);
                    Tap(row);
                    break;
            }
        }

        /// <summary>Waits until the toolbar shows the save icon, as a user sees edit mode begin: the screen sets it once its pages are made again for editing.</summary>
        public void Editing() => Until(() => (Activity?.OptionsMenu.FindItem(Resource.Id.action_edit_mode) as MenuItem)?.IconRes == Resource.Drawable.ic_save_white_24dp, "the edit mode's save icon");

        /// <summary>Waits until the toolbar shows the saved screen's edit icon, the save icon gone, as a user sees a save end.</summary>
        public void Saved() => Until(() => (Activity?.OptionsMenu.FindItem(Resource.Id.action_edit_mode) as MenuItem)?.IconRes == Resource.Drawable.ic_edit_white_24dp, "the saved screen's edit icon");

        public void TapMenu(int id) => TapMenu(item => item.ItemId == id, "menu item " + id);

        public void TapMenu(string title) => TapMenu(item => item.TitleFormatted == title, "menu item \"" + title + "\"");

        private void TapMenu(Func<IMenuItem, bool> matches, string what)
        {
            PopupMenu popup = null;
            IMenuItem found = null;
            Until(() => IsResumed(Activity) && (found = MenuItems((popup = PopupMenu.Showing.LastOrDefault())?.Menu ?? Activity?.OptionsMenu).FirstOrDefault(item => item.IsVisible && matches(item))) != null, what + " shown");
            Until(() => found.IsEnabled, what + " enabled");
            if (popup != null)
                popup.PerformItemClick(found);
            else
                Activity.PerformOptionsItemSelected(found);
        }

        private static IEnumerable<IMenuItem> MenuItems(IMenu menu)
        {
            for (var i = 0; menu != null && i < menu.Size(); i++)
            {
                yield return menu.GetItem(i);
                foreach (var item in MenuItems(menu.GetItem(i).SubMenu))
                    yield return item;
            }
        }

        public void Search(string text)
        {
            AndroidX.AppCompat.Widget.SearchView search = null;
            Until(() => (search = Activity?.OptionsMenu.FindItem(Resource.Id.action_search)?.ActionView as AndroidX.AppCompat.Widget.SearchView) != null, "the search field");
            search.SetQuery(text, true);
        }

        public string Text(int id) => View<View>(id) switch
        {
            TextView text => text.Text,
            Spinner spinner => spinner.SelectedItemPosition < 0 ? null : (spinner.Adapter.GetView(spinner.SelectedItemPosition, null, spinner) as TextView)?.Text,
            _ => null,
        };

        public string Error(int id) => View<TextView>(id).Error;

        public string Message => (Find(Resource.Id.snackbar_text) as TextView)?.Text;

        public AlertDialog Dialog()
        {
            AlertDialog dialog = null;
            Until(() => (dialog = Android.App.Dialog.Showing.OfType<AlertDialog>().LastOrDefault()) != null, "a dialog");
            return dialog;
        }

        public void Answer(DialogButtonType button) => Dialog().GetButton((int)button).PerformClick();

        public void Until(Func<bool> condition, string what)
        {
            var deadline = DateTime.UtcNow + Timeout;
            string seen = null; // a message that came and went while waiting
            for (Idle(); !condition(); Idle())
            {
                seen = Message ?? seen;
                Assert.True(DateTime.UtcNow < deadline, "Waited in vain for " + what + ". " + Shows() + (seen == null || seen == Message ? "" : "; message seen: " + seen));
                Thread.Sleep(50);
            }
        }

        /// <summary>What the screen shows, for a failed wait's message.</summary>
        private string Shows() =>
            "Shown: " + Activity?.GetType().Name + " (" + string.Join(", ", Views(Activity).Select(view => view.ViewModel?.GetType().Name)) + ")"
            + string.Concat(Android.App.Dialog.Showing.OfType<AlertDialog>().Select(dialog => "; dialog: " + dialog.Title + " " + dialog.Message))
            + (Message == null ? "" : "; message: " + Message);
    }
}
