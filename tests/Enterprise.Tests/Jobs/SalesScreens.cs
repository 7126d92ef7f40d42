using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Pohoda.Core;
using Pohoda.Droid;
using Pohoda.Droid.Views;

namespace Enterprise.Tests.Jobs
{
    /// <summary>What the sale voucher, cash transaction and synchronization jobs do on the main screen.</summary>
    internal static class SalesScreens
    {
        /// <summary>Opens the main menu's drawer and taps the agenda's row.</summary>
        public static void OpenAgenda(this Phone.Phone phone, string title)
        {
            phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            phone.TapText(title);
        }

        /// <summary>
        /// Taps the main menu's synchronization button once no synchronization runs (a tap during one stops it), and
        /// waits until the one it starts has run.
        /// </summary>
        public static void Synchronize(this Phone.Phone phone)
        {
            phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            phone.Until(() => !SyncManager.Instance.IsBusy, "the running synchronization to end");
            phone.Tap(Resource.Id.mainMenuSynchronizationButton);
            phone.Until(() => !SyncManager.Instance.IsBusy, "the synchronization to end");
        }

        /// <summary>The document numbers on the rows of the agenda list that the fragment shows (the main screen keeps earlier agendas' lists beside it).</summary>
        public static string[] ListedNumbers<TFragment>(this Phone.Phone phone) where TFragment : Fragment
        {
            var fragment = ((FragmentActivity)phone.Activity).SupportFragmentManager.Fragments.OfType<TFragment>().Last();
            var rows = fragment.View.FindViewById<ViewGroup>(Resource.Id.list);
            return Enumerable.Range(0, rows.ChildCount).Select(row => rows.GetChildAt(row).FindViewById<TextView>(Resource.Id.documentNumberTextView).Text).ToArray();
        }
    }
}
