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
    /// <summary>Issue 24, jobs 1 and 2: issued offers, received orders and issue slips, and the transfers between them.</summary>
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

        /// <summary>Waits until the document screen shows a saved document: its menu holds the document's actions.</summary>
        internal static void Saved(Phone.Phone phone) =>
            phone.Until(() => phone.Activity.OptionsMenu.FindItem(Pohoda.Droid.Views.Documents.IssuedOfferActivity.ActionMenuId) != null, "the saved document's actions");

        [Fact]
        public void OffersOrdersAndIssueSlipsAreCreatedWithAPartnerAndItemsSavedAndListed()
        {
            OpenList<IssuedOfferListViewModel>(program, SharedStrings.IssuedOfferListTitle);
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
    }
}
