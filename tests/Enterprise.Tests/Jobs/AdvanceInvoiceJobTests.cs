using System.Linq;
using Android.Widget;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Issue 23, job 4: advance invoices, from the main menu of the company opened from the login screen.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class AdvanceInvoiceJobTests
    {
        private readonly StartedProgram program;

        public AdvanceInvoiceJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>Opens an agenda from its group of the main menu, the group opened first when it shows only its first rows.</summary>
        private void OpenAgenda(string group, string title)
        {
            if (!Phone.Shown<MainMenuViewModel>().MainMenuItemGroups.First(g => g.GroupName == group).IsMenuExpanded)
                Phone.TapText(group);
            Phone.TapText(title);
        }

        /// <summary>Taps the save button and waits until the document is saved and the toolbar shows it read-only again (its action menu).</summary>
        private void Save(System.Func<bool> saved, string what)
        {
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Until(() => saved() && Phone.Activity.OptionsMenu.FindItem(TabbedEditableActivity<Pohoda.Core.DataModels.Documents.AdvanceInvoice, AdvanceInvoiceViewModel, Pohoda.Core.ViewModels.Messaging.NavigationParentItemDetail>.ActionMenuId) != null, what);
        }

        [Fact]
        public void AnAdvanceInvoiceIsSavedItsPaymentMakesItsTaxDocumentAndAnIssuedInvoiceDeductsIt()
        {
            program.OpenCompany();
            OpenAgenda(SharedStrings.Sale, SharedStrings.AdvanceInvoiceTitle);
            Phone.Shown<AdvanceInvoiceListViewModel>();
            Phone.Tap(Resource.Id.fab);
            var advance = Phone.Shown<AdvanceInvoiceViewModel>();
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.newItemCommandFab);
            Phone.Screen<AdvanceInvoiceItemActivity>();
            Phone.Type(Resource.Id.nameMultiLineTextView, "Záloha na montáž");
            Phone.Type(Resource.Id.quantityEditText, "1");
            Phone.Type(Resource.Id.unitPriceEditText, "5000");
            Assert.Equal("21 %", Phone.Text(Resource.Id.rateVatSpinner));
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Screen<AdvanceInvoiceActivity>();
            Save(() => !advance.IsInEditMode, "the advance invoice saved");
            var advanceNumber = Phone.Text(Resource.Id.documentNumberTextView);
            Assert.Matches("^ZF\\d{6}$", advanceNumber);
            Assert.Equal(6050m, advance.Data.TotalPriceWithVAT);

            // Its payment, the switch making its tax document on: the tax document opens and is saved under its number.
            Phone.TapText(SharedStrings.DocLiquidationsTitle);
            Phone.Tap(Resource.Id.addStandaloneLiquidationCommandFab);
            Phone.Screen<AdvanceInvoiceLiquidationActivity>();
            Assert.Equal("6050,00", Phone.Text(Resource.Id.amountInForeignCurrencyEditText));
            Phone.Tap(Resource.Id.isAdvanceInvoiceTaxDocumentCreationEnabledSwitch);
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Screen<AdvanceInvoiceTaxDocumentActivity>();
            var taxDocument = Phone.Shown<AdvanceInvoiceTaxDocumentViewModel>();
            Save(() => !taxDocument.IsInEditMode, "the tax document saved");
            var taxDocumentNumber = Phone.Text(Resource.Id.documentNumberTextView);
            Assert.Matches("^ZD\\d{6}$", taxDocumentNumber);
            Assert.Equal(6050m, taxDocument.Data.TotalPriceWithVAT);
            Phone.Back();
            Phone.Screen<AdvanceInvoiceLiquidationActivity>();
            Phone.Back();
            Phone.Screen<AdvanceInvoiceActivity>();
            Phone.Back();
            Phone.Screen<MainActivity>();

            OpenAgenda(SharedStrings.Sale, SharedStrings.AdvanceInvoiceTaxDocumentTitle);
            var taxDocuments = Phone.Shown<AdvanceInvoiceTaxDocumentListViewModel>();
            Phone.Until(() => !taxDocuments.IsLoadListInProgress && taxDocuments.Items.Any(d => d.DocumentNumber == taxDocumentNumber), "the tax document listed");

            // A new issued invoice deducts the advance: the transfer button's choice, the advance picked.
            OpenAgenda(SharedStrings.Sale, SharedStrings.InvoiceFVList);
            Phone.Shown<IssuedInvoiceListViewModel>();
            Phone.Tap(Resource.Id.fab);
            var invoice = Phone.Shown<IssuedInvoiceViewModel>();
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.documentTransferCommandFab);
            Phone.Dialog().PerformItemClick(2); // the transfer choices: from an order, from an issue slip, the deduction
            var picker = Phone.Shown<AdvanceInvoiceDeductionPickerViewModel>();
            // The picker loads its list twice and a load clears the ticks: the advance invoice is tapped until its tick stays.
            var ticked = System.DateTime.MaxValue;
            Phone.Until(() =>
            {
                var row = picker.Items?.FirstOrDefault(a => a.DocumentNumber == advanceNumber);
                if (picker.IsLoadListInProgress || row == null || !row.Selected)
                {
                    ticked = System.DateTime.MaxValue;
                    if (!picker.IsLoadListInProgress && row != null)
                        Phone.Pick(Resource.Id.MVxRecyclerView, picker.Items.IndexOf(row));
                    return false;
                }
                if (ticked == System.DateTime.MaxValue)
                    ticked = System.DateTime.UtcNow;
                return System.DateTime.UtcNow - ticked > System.TimeSpan.FromMilliseconds(500);
            }, "the advance invoice ticked");
            Phone.TapMenu(Resource.Id.action_savetemplate);
            Phone.Screen<IssuedInvoiceActivity>();
            Phone.Until(() => invoice.Data.Items.Any(i => i.AdvanceInvoiceGuid == advance.Data.Guid), "the deduction in the invoice");
            Assert.Equal(-6050m, invoice.Data.Items.Single(i => i.AdvanceInvoiceGuid == advance.Data.Guid).TotalPriceWithVat);
            Save(() => !invoice.IsInEditMode, "the invoice saved");
            Assert.Matches("^FV\\d{6}$", Phone.Text(Resource.Id.documentNumberTextView));
            Phone.Back();
            Phone.Screen<MainActivity>();
        }
    }
}
