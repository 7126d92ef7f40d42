using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using Enterprise.Tests.Core;
using Enterprise.Tests.Devices;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Issued invoices in the Slovak app, which offers credit and debit notes of an issued invoice (the Czech app a corrective tax document).</summary>
    [Collection(StartedProgramCollection.Name)]
    public class IssuedInvoiceJobTests
    {
        private readonly StartedProgram program;

        public IssuedInvoiceJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>The rows of a list: each row's texts, a row a line.</summary>
        private List<string> Rows(int listId)
        {
            var rows = Phone.View<ViewGroup>(listId);
            return Enumerable.Range(0, rows.ChildCount).Select(rows.GetChildAt)
                .Select(row => string.Join(" ", new[] { Resource.Id.documentNumberTextView, Resource.Id.documentPartnerTextView, Resource.Id.documentPriceTextView, Resource.Id.itemTextTextView }
                    .Select(id => row.FindViewById<TextView>(id)?.Text).Where(text => text != null))).ToList();
        }

        /// <summary>
        /// Taps the action in the invoice row's menu, types the text that the program asks for on the new document's header,
        /// saves the document and returns its number; the new document holds the invoice's two items. Given a quantity (a credit note), the
        /// saved document's first item is then opened, given that quantity and saved again.
        /// </summary>
        private string MakeFrom<TViewModel>(string invoice, string action, string text, string quantity = null) where TViewModel : class, IDocumentViewModel
        {
            Phone.Until(() => Rows(Resource.Id.list).Any(row => row.StartsWith(invoice + " ")), invoice + " listed");
            var rows = Phone.View<ViewGroup>(Resource.Id.list);
            Enumerable.Range(0, rows.ChildCount).Select(rows.GetChildAt).Single(row => row.FindViewById<TextView>(Resource.Id.documentNumberTextView).Text == invoice)
                .FindViewById(Resource.Id.bn_more).PerformClick();
            Phone.TapMenu(action);
            Phone.Shown<TViewModel>();
            var opened = DateTime.UtcNow;
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Until(() => Rows(Resource.Id.recyclerView).SequenceEqual(new[] { "Káva zrnková 1 kg", "Hrnček porcelánový" }), "the invoice's items on the new document");
            // The program checks the new document a moment after it opens and says what it lacks: its text.
            Phone.Until(() => Phone.Message != null && Phone.Message.Contains(SharedStrings.DocHeaderText), "the message that the text is required");
            Phone.TapText(SharedStrings.DocHeaderTitle);
            Phone.Type(Resource.Id.DocText, text);
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Saved();
            if (quantity != null)
            {
                Phone.TapMenu(Resource.Id.action_edit_mode);
                Phone.TapText(SharedStrings.DocDetailItems);
                Phone.Pick(Resource.Id.recyclerView, 0);
                Phone.Screen<Pohoda.Droid.Views.Documents.IssuedInvoiceCreditNoteItemActivity>();
                Phone.Type(Resource.Id.quantityEditText, quantity);
                Phone.TapMenu(Resource.Id.action_edit_mode);
                Phone.Screen<Pohoda.Droid.Views.Documents.IssuedInvoiceCreditNoteActivity>();
                Phone.TapMenu(Resource.Id.action_edit_mode);
                Phone.Saved();
            }
            var number = Phone.Text(Resource.Id.documentNumberTextView);
            var left = opened.AddSeconds(1.5) - DateTime.UtcNow; // left after the program's check
            if (left > TimeSpan.Zero)
                System.Threading.Thread.Sleep(left);
            Phone.Back();
            Phone.Screen<MainActivity>();
            return number;
        }

        [Fact]
        public void ACreditNoteAndADebitNoteMadeFromAnInvoicesActionsAreSavedAndListedWithTheInvoices()
        {
            program.OpenCompany(); // the Slovak company, which the fixture opens in the Slovak tests
            DeviceScreens.OpenFromMenu(Phone, SharedStrings.InvoiceFVList);
            Phone.Shown<IssuedInvoiceListViewModel>();
            var creditNote = MakeFrom<IssuedInvoiceCreditNoteViewModel>("FV000001", SharedStrings.IssuedInvoiceCreditNote, "Dobropis k FV000001", quantity: "1");
            var debitNote = MakeFrom<IssuedInvoiceDebitNoteViewModel>("FV000001", SharedStrings.IssuedInvoiceDebitNote, "Ťarchopis k FV000001");

            Assert.Matches("^DBP[0-9]{6}$", creditNote);
            Assert.Matches("^TVR[0-9]{6}$", debitNote);
            // The credit note's first item (2 × 18 € and 23 % VAT: 44,28 €; the other 24,11 €), opened once saved, keeps its price at quantity 1.
            Phone.Until(() => Rows(Resource.Id.list).Contains(creditNote + " Alfa Servis s.r.o. 46,25") && Rows(Resource.Id.list).Contains(debitNote + " Alfa Servis s.r.o. 68,39"),
                "both listed with the issued invoices, the credit note for its item's new quantity, the debit note for the invoice's amount");
        }
    }
}
