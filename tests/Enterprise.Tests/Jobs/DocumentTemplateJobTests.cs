/*
 * Opens the server's document template from its list and checks what each tab shows: the header,
 * the payment, the partner and the two items. It then makes an issued invoice and an advance
 * invoice from the template's menu actions and saves each one. It checks that each new document
 * takes over the template's partner and both items. Both documents go through one helper that
 * opens the template again each time and returns to the main screen afterwards.
 */
using System.Linq;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.DocumentTemplates;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Pohoda.Droid.Views.DocumentTemplates;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Document templates (the server's; the program shows them and does not edit them).</summary>
    [Collection(StartedProgramCollection.Name)]
    public class DocumentTemplateJobTests
    {
        /// <summary>
        /// The template to open and the partner it carries, which each new document must show.
        /// </summary>
        private const string Template = "Měsíční servis kávovarů", Partner = "Alfa Servis s.r.o.";

        private readonly StartedProgram program;

        public DocumentTemplateJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>Opens the template from the list: its partner and items are shown on their tabs.</summary>
        private void OpenTemplate()
        {
            OrderJobTests.OpenList<DocumentTemplateListViewModel>(program, SharedStrings.DocumentTemplateAgendaTitle);
            Phone.TapText(Template);
            Phone.Screen<DocumentTemplateActivity>();
            Phone.Shown<DocumentTemplateViewModel>();
        }

        /// <summary>Taps the template's action, saves the new document (its number from the series) and returns its items.</summary>
        private string[] Create<TViewModel, TActivity>(string action) where TViewModel : class, Pohoda.Core.ViewModels.Documents.IDocumentViewModel where TActivity : Android.App.Activity
        {
            // The template is opened again for each document, because the helper goes back to the
            // main screen at the end.
            OpenTemplate();
            Phone.TapMenu(action);
            Phone.Screen<TActivity>();
            // The time the new document opened is taken before it is awaited, and later passed to
            // OrderJobTests.AfterTheConceptCheck.
            var opened = System.DateTime.UtcNow;
            Phone.Shown<TViewModel>();
            Phone.Until(() => Phone.Text(Resource.Id.businessPartnerTextView) == Partner, "the template's partner on the new document");
            Phone.TapText(SharedStrings.DocDetailItems);
            // The template has two items, so the count shows they have all been copied before the
            // rows are read.
            Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.recyclerView).Count == 2, "the template's items on the new document");
            var items = OrderJobTests.Rows(Phone, Resource.Id.recyclerView).ToArray();
            Phone.TapMenu(Resource.Id.action_edit_mode);
            OrderJobTests.Saved(Phone);
            OrderJobTests.AfterTheConceptCheck(opened);
            // Going back twice leaves the saved document and then the template, returning to the
            // main screen.
            Phone.Back();
            Phone.Screen<DocumentTemplateActivity>();
            Phone.Back();
            Phone.Screen<MainActivity>();
            return items;
        }

        [Fact]
        public void ATemplateWithItsPartnerAndItemsMakesANewInvoiceAndANewAdvanceInvoice()
        {
            OpenTemplate();
            Phone.Until(() => new[] { Resource.Id.documentTemplateNameText, Resource.Id.DocText, Resource.Id.currencyTextView }.Select(Phone.Text).SequenceEqual(new[] { Template, "Fakturujeme vám měsíční servis kávovarů:", "CZK" }),
                "the template's name, text and currency on its header"); // each shown once bound
            Phone.TapText(SharedStrings.TabPayment);
            // The template's payment type and its due days, 14.
            Phone.Until(() => new[] { Resource.Id.paymentTypeTextView, Resource.Id.documentTemplateDateDueText }.Select(Phone.Text).SequenceEqual(new[] { "Příkazem", "14" }), "the template's payment type and due days");
            Phone.TapText(SharedStrings.BusinessPartnerTitle);
            Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.list_recycler).SequenceEqual(new[] { Partner }), "the template's partner");
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.list_recycler).SequenceEqual(new[] { "Servis kávovaru 1", "Káva zrnková 1 kg 2" }), "the template's items");
            Phone.Back();
            Phone.Screen<MainActivity>();

            // Each row reads as the item name and then the quantity, matching the template's items
            // tab.
            Assert.Equal(new[] { "Servis kávovaru 1", "Káva zrnková 1 kg 2" }, Create<IssuedInvoiceViewModel, IssuedInvoiceActivity>(SharedStrings.CreatesIssuedInvoice));
            Assert.Equal(new[] { "Servis kávovaru 1", "Káva zrnková 1 kg 2" }, Create<AdvanceInvoiceViewModel, AdvanceInvoiceActivity>(SharedStrings.CreatesAdvanceInvoice));
        }
    }
}
