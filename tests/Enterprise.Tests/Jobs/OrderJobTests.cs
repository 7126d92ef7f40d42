using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Pickers;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Issued offers, received orders and issue slips, and the transfers between them.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class OrderJobTests
    {
        private readonly StartedProgram program;

        public OrderJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>Opens an agenda of the main menu's sale group and returns its list.</summary>
        internal static TList OpenList<TList>(StartedProgram program, string title) where TList : class, MvvmCross.ViewModels.IMvxViewModel
        {
            program.OpenCompany();
            program.Phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            if (!Texts(program.Phone.Activity.FindViewById(Resource.Id.navigation_frame)).Any(text => text.Text == title && IsShown(text)))
                program.Phone.TapText(SharedStrings.Sale);
            program.Phone.TapText(title);
            return program.Phone.Shown<TList>();
        }

        private static bool IsShown(View view)
        {
            for (; view != null; view = view.Parent)
                if (view.Visibility != ViewStates.Visible)
                    return false;
            return true;
        }

        private static IEnumerable<TextView> Texts(View view)
        {
            if (view is TextView text)
                yield return text;
            for (var i = 0; view is ViewGroup group && i < group.ChildCount; i++)
                foreach (var child in Texts(group.GetChildAt(i)))
                    yield return child;
        }

        /// <summary>The texts that the rows of a list show, a row a line.</summary>
        internal static List<string> Rows(Phone.Phone phone, int listId)
        {
            var list = phone.View<ViewGroup>(listId);
            return Enumerable.Range(0, list.ChildCount).Select(i => string.Join(" ", Texts(list.GetChildAt(i)).Select(t => t.Text))).ToList();
        }

        /// <summary>
        /// Taps the list's new button, picks the partner on the header tab, adds an item on the items tab (its name,
        /// quantity and price typed, saved), types what else the document asks for (beforeSave), saves the document and returns its
        /// number, shown on the header.
        /// </summary>
        internal static string CreateDocument<TViewModel, TActivity, TItemActivity>(Phone.Phone phone, string partner, string item, string quantity, string price, System.Action beforeSave = null)
            where TViewModel : class, Pohoda.Core.ViewModels.Documents.IDocumentViewModel where TActivity : Android.App.Activity where TItemActivity : Android.App.Activity
        {
            phone.Tap(Resource.Id.fab);
            phone.Screen<TActivity>();
            var document = phone.Shown<TViewModel>();
            phone.Tap(Resource.Id.businessPartnerImageButton);
            phone.Screen<BusinessPartnerPickerActivity>();
            phone.TapText(partner);
            phone.Screen<TActivity>();
            phone.Until(() => phone.Text(Resource.Id.businessPartnerTextView) == partner, "the partner on the header");

            phone.TapText(SharedStrings.DocDetailItems);
            phone.Tap(Resource.Id.newItemCommandFab);
            phone.Screen<TItemActivity>();
            phone.Type(Resource.Id.nameMultiLineTextView, item);
            phone.Type(Resource.Id.quantityEditText, quantity);
            phone.Type(Resource.Id.unitPriceEditText, price);
            phone.TapMenu(Resource.Id.action_edit_mode);
            phone.Screen<TActivity>();
            phone.Until(() => Rows(phone, Resource.Id.recyclerView).Contains(item + " " + quantity), "the item listed on the document");

            beforeSave?.Invoke();
            phone.TapMenu(Resource.Id.action_edit_mode);
            Saved(phone);
            phone.TapText(SharedStrings.DocHeaderTitle);
            var number = phone.Text(Resource.Id.documentNumberTextView);
            phone.Back();
            phone.Screen<MainActivity>();
            return number;
        }

        /// <summary>Taps the menu button of the list's row that starts with the text (a document's number), which shows the row's actions.</summary>
        internal static void RowMenu(Phone.Phone phone, int listId, string start)
        {
            View row = null;
            phone.Until(() => (row = Row(phone.View<ViewGroup>(listId), start)) != null, "the row of " + start);
            row.FindViewById(Resource.Id.bn_more).PerformClick();
        }

        private static View Row(ViewGroup list, string start) =>
            Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).FirstOrDefault(row => string.Join(" ", Texts(row).Select(t => t.Text)).StartsWith(start + " "));

        /// <summary>The titles of the actions that the popup menu shown offers.</summary>
        internal static List<string> Actions(Phone.Phone phone)
        {
            PopupMenu popup = null;
            phone.Until(() => (popup = PopupMenu.Showing.LastOrDefault()) != null, "the row's actions");
            return Enumerable.Range(0, popup.Menu.Size()).Select(i => popup.Menu.GetItem(i).TitleFormatted).ToList();
        }

        /// <summary>
        /// The program checks a new document opened from a transfer or a template one second after the screen opens (and
        /// says what it lacks); a test leaves it only after that, so the check never runs on a program already logged out.
        /// </summary>
        internal static void AfterTheConceptCheck(System.DateTime opened)
        {
            var left = opened.AddSeconds(1.5) - System.DateTime.UtcNow;
            if (left > System.TimeSpan.Zero)
                System.Threading.Thread.Sleep(left);
        }

        /// <summary>Waits until the document screen shows a saved document: its menu holds the document's actions, its item buttons are gone.</summary>
        internal static void Saved(Phone.Phone phone) =>
            phone.Until(() => phone.Activity.OptionsMenu.FindItem(Pohoda.Droid.Views.Documents.IssuedOfferActivity.ActionMenuId) != null
                && (phone.Activity.FindViewById(Resource.Id.fab_item) ?? phone.Activity.FindViewById(Resource.Id.fab_new))?.Visibility != ViewStates.Visible,
                "the saved document's actions, its item buttons gone");

        [Fact]
        public void OffersOrdersAndIssueSlipsAreCreatedWithAPartnerAndItemsSavedAndListed()
        {
            OpenList<IssuedOfferListViewModel>(program, SharedStrings.IssuedOfferListTitle);
            Phone.Until(() => Rows(Phone, Resource.Id.list).Contains("NAB000001 Alfa Servis s.r.o. 3993"), "the server's offer listed with its total");
            var offer = CreateDocument<IssuedOfferViewModel, Pohoda.Droid.Views.Documents.IssuedOfferActivity, Pohoda.Droid.Views.Documents.IssuedOfferItemActivity>(Phone, "Beta Market a.s.", "Servis kávovaru", "2", "150");
            Phone.Until(() => Rows(Phone, Resource.Id.list).Any(row => row.StartsWith(offer + " Beta Market a.s.")), "the offer listed");

            OpenList<ReceivedOrderListViewModel>(program, SharedStrings.ReceivedOrderListTitle);
            var order = CreateDocument<ReceivedOrderViewModel, Pohoda.Droid.Views.Documents.ReceivedOrderActivity, Pohoda.Droid.Views.Documents.ReceivedOrderItemActivity>(Phone, "Alfa Servis s.r.o.", "Káva zrnková", "3", "320");
            Phone.Until(() => Rows(Phone, Resource.Id.list).Any(row => row.StartsWith(order + " Alfa Servis s.r.o.")), "the order listed");

            OpenList<IssueSlipListViewModel>(program, SharedStrings.IssueSlipListTitle);
            var slip = CreateDocument<IssueSlipViewModel, Pohoda.Droid.Views.Documents.IssueSlipActivity, Pohoda.Droid.Views.Documents.IssueSlipItemActivity>(Phone, "Beta Market a.s.", "Hrnek", "4", "90");
            Phone.Until(() => Rows(Phone, Resource.Id.list).Any(row => row.StartsWith(slip + " Beta Market a.s.")), "the issue slip listed");

            Assert.StartsWith("NAB", offer);
            Assert.StartsWith("OBP", order);
            Assert.StartsWith("VYD", slip);
        }

        /// <summary>
        /// Taps the transfer in the source row's actions, answers its question, saves the new document that the server built
        /// from the source and returns its number; the new document's items are checked on its items tab.
        /// </summary>
        private string Transfer<TTargetViewModel, TTargetActivity>(string source, string transfer, string item, bool askedOnSave = false, string text = null, int questions = 1)
            where TTargetViewModel : class, Pohoda.Core.ViewModels.Documents.IDocumentViewModel where TTargetActivity : Android.App.Activity
        {
            RowMenu(Phone, Resource.Id.list, source);
            Assert.Contains(transfer, Actions(Phone)); // the row's actions shown (the main screen's own menu is left alone)
            Phone.TapMenu(transfer);
            for (var question = 0; question < questions; question++)
                Phone.Answer(Android.App.DialogButtonType.Positive);
            Phone.Screen<TTargetActivity>();
            var opened = System.DateTime.UtcNow;
            Phone.Shown<TTargetViewModel>();
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Until(() => Rows(Phone, Resource.Id.recyclerView).Any(row => row.StartsWith(item + " ")), "the source's item on the new document");
            if (text != null)
            {
                // The program checks the new document a moment after it opens and says what it lacks: its text.
                Phone.Until(() => Phone.Message != null && Phone.Message.Contains(SharedStrings.DocHeaderText), "the message that the text is required");
                Phone.TapText(SharedStrings.DocHeaderTitle);
                Phone.Type(Resource.Id.DocText, text);
            }
            Phone.TapMenu(Resource.Id.action_edit_mode);
            if (askedOnSave)
                Phone.Answer(Android.App.DialogButtonType.Positive);
            Saved(Phone);
            Phone.TapText(SharedStrings.DocHeaderTitle);
            var number = Phone.Text(Resource.Id.documentNumberTextView);
            AfterTheConceptCheck(opened);
            Phone.Back();
            Phone.Screen<MainActivity>();
            return number;
        }

        /// <summary>Taps the main menu's synchronization button once no synchronization runs, and waits until it ends.</summary>
        internal static void Synchronize(Phone.Phone phone)
        {
            phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            phone.Until(() => !Pohoda.Core.SyncManager.Instance.IsBusy, "the running synchronization to end (a tap would stop it)");
            phone.Tap(Resource.Id.mainMenuSynchronizationButton);
            phone.Until(() => !Pohoda.Core.SyncManager.Instance.IsBusy, "the synchronization to end");
        }

        /// <summary>
        /// After a synchronization the source shows as transferred, in its list loaded again (the server's document of
        /// the list shown): a wholly transferred offer or order leaves the list, which shows the unfinished ones; an issue
        /// slip stays, its actions offering to show the new invoice and no longer the transfer.
        /// </summary>
        private void ShowsTransferred(string source, string servers, string show = null, string transfer = null)
        {
            Synchronize(Phone);
            Phone.Until(() => Rows(Phone, Resource.Id.list).Any(row => row.StartsWith(servers + " ")) && (show != null || !Rows(Phone, Resource.Id.list).Any(row => row.StartsWith(source + " "))),
                show == null ? source + " gone from the unfinished documents" : "the list loaded");
            if (show == null)
                return;
            RowMenu(Phone, Resource.Id.list, source);
            var actions = Actions(Phone);
            Assert.Contains(show, actions);
            Assert.DoesNotContain(transfer, actions);
            PopupMenu.Showing.Last().Dismiss();
        }

        [Fact]
        public void AnOfferIsTransferredIntoAnOrderAndOrdersIntoAnIssueSlipASaleVoucherAndAnInvoiceAndAnIssueSlipIntoAnInvoice()
        {
            OpenList<IssuedOfferListViewModel>(program, SharedStrings.IssuedOfferListTitle);
            var offer = CreateDocument<IssuedOfferViewModel, Pohoda.Droid.Views.Documents.IssuedOfferActivity, Pohoda.Droid.Views.Documents.IssuedOfferItemActivity>(Phone, "Alfa Servis s.r.o.", "Mlýnek na kávu", "1", "1200");
            var order = Transfer<ReceivedOrderViewModel, Pohoda.Droid.Views.Documents.ReceivedOrderActivity>(offer, SharedStrings.TransferToReceivedOrder, "Mlýnek na kávu", askedOnSave: true);
            RowMenu(Phone, Resource.Id.list, offer);
            Assert.Contains(SharedStrings.ShowReceivedOrder, Actions(Phone));
            Assert.DoesNotContain(SharedStrings.TransferToReceivedOrder, Actions(Phone));
            PopupMenu.Showing.Last().Dismiss();
            ShowsTransferred(offer, "NAB000001");

            OpenList<ReceivedOrderListViewModel>(program, SharedStrings.ReceivedOrderListTitle);
            var slip = Transfer<IssueSlipViewModel, Pohoda.Droid.Views.Documents.IssueSlipActivity>(order, SharedStrings.TransferToIssueSlip, "Mlýnek na kávu");
            ShowsTransferred(order, "OBP000001");

            var forVoucher = CreateDocument<ReceivedOrderViewModel, Pohoda.Droid.Views.Documents.ReceivedOrderActivity, Pohoda.Droid.Views.Documents.ReceivedOrderItemActivity>(Phone, "Beta Market a.s.", "Čaj zelený", "5", "60");
            Transfer<Pohoda.Core.ViewModels.Documents.SaleVoucher.SaleVoucherViewModel, Pohoda.Droid.Views.Documents.SaleVoucherActivity>(forVoucher, SharedStrings.TransferToSaleVoucher, "Čaj zelený", text: "Prodej čaje");
            ShowsTransferred(forVoucher, "OBP000001");

            var forInvoice = CreateDocument<ReceivedOrderViewModel, Pohoda.Droid.Views.Documents.ReceivedOrderActivity, Pohoda.Droid.Views.Documents.ReceivedOrderItemActivity>(Phone, "Beta Market a.s.", "Káva zrnková", "2", "320");
            Transfer<Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceViewModel, Pohoda.Droid.Views.Documents.IssuedInvoiceActivity>(forInvoice, SharedStrings.TransferToInvoice, "Káva zrnková", text: "Fakturujeme vám kávu", questions: 2);
            ShowsTransferred(forInvoice, "OBP000001");

            OpenList<IssueSlipListViewModel>(program, SharedStrings.IssueSlipListTitle);
            Transfer<Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceViewModel, Pohoda.Droid.Views.Documents.IssuedInvoiceActivity>(slip, SharedStrings.TransferToInvoice, "Mlýnek na kávu", text: "Fakturujeme vám mlýnek");
            ShowsTransferred(slip, "VYD000001", SharedStrings.ShowIssuedInvoice, SharedStrings.TransferToInvoice);
        }
    }
}
