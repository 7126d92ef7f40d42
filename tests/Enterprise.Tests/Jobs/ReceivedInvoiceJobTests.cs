/*
 * UI tests for received invoices, driven through the phone of the started program after opening
 * its company from the main menu. The first test builds an invoice through
 * OrderJobTests.CreateDocument, whose beforeSave callback first tries to save without a supplier
 * number, expects the refusal, then types one. It then finds the invoice's list row, opens it, and
 * checks the stored variable symbol and supplier number. The second test opens a new payment on a
 * fresh invoice and publishes a change message for an unrelated payment, checking that the same
 * payment screen stays in front.
 */
using System;
using System.Linq;
using Android.App;
using Enterprise.Tests.Core;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Received invoices, from the main menu of the company opened from the login screen.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class ReceivedInvoiceJobTests
    {
        private readonly StartedProgram program;

        /// <summary>
        /// xUnit passes in the collection's shared StartedProgram, so these tests run on the phone
        /// and company that the other job tests use.
        /// </summary>
        public ReceivedInvoiceJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        [Fact]
        public void AReceivedInvoiceIsCreatedWithASupplierAndItemsSavedAndListed()
        {
            program.OpenCompany();
            Phone.TapText(SharedStrings.ReceivedInvoiceTitle);
            Phone.Shown<ReceivedInvoiceListViewModel>();

            // CreateDocument calls this callback after the item is listed and before its own save
            // tap.
            var number = OrderJobTests.CreateDocument<ReceivedInvoiceViewModel, ReceivedInvoiceActivity, ReceivedInvoiceItemActivity>(Phone, "Beta Market a.s.", "Papír A4", "10", "120",
                () =>
                {
                    // Without the supplier's number or a variable symbol the program says so and does not save.
                    Phone.TapText(SharedStrings.DocHeaderTitle);
                    Phone.Type(Resource.Id.DocText, "Kancelářské potřeby");
                    Phone.TapMenu(Resource.Id.action_edit_mode);
                    Assert.Equal(SharedStrings.EnterVariableSymbolOrDocumentNumber, Phone.Dialog().Message);
                    // Answering Negative keeps the document in edit mode, so CreateDocument's save
                    // tap afterwards saves it once the supplier number is typed.
                    Phone.Answer(DialogButtonType.Negative);
                    Assert.True(Phone.Shown<ReceivedInvoiceViewModel>().IsInEditMode);
                    Phone.TapText(SharedStrings.DocDetailTitle);
                    Phone.Type(Resource.Id.supplierDocumentNumberEditText, "FA-2024/0815");
                });

            // The number is FP followed by exactly six digits.
            Assert.Matches("^FP\\d{6}$", number);
            // The row index stays -1 until Until's retried lambda finds the row; the index then
            // feeds Pick.
            int row = -1;
            Phone.Until(() => (row = OrderJobTests.Rows(Phone, Resource.Id.list).FindIndex(text => text.StartsWith(number + " Beta Market a.s."))) >= 0, "the received invoice listed");

            // Opened from the list, it holds the supplier's number and the variable symbol made of its digits.
            Phone.Pick(Resource.Id.list, row);
            var invoice = Phone.Shown<ReceivedInvoiceViewModel>();
            // The checks below run only once the header shows the picked invoice's number.
            Phone.Until(() => Phone.Text(Resource.Id.documentNumberTextView) == number, "the received invoice opened");
            // The digits of FA-2024/0815 are 2024 and 0815, which join to 20240815.
            Assert.Equal("20240815", invoice.Data.SymVar);
            Phone.TapText(SharedStrings.DocDetailTitle);
            Assert.Equal("FA-2024/0815", Phone.Text(Resource.Id.supplierDocumentNumberEditText));
            Phone.Back();
            Phone.Screen<MainActivity>();
        }

        [Fact]
        public void APaymentScreenStaysOpenWhenAnotherPaymentIsDetachedFromItsInvoice()
        {
            program.OpenCompany();
            Phone.TapText(SharedStrings.ReceivedInvoiceTitle);
            Phone.Shown<ReceivedInvoiceListViewModel>();
            // Text and supplier number are both typed before the save here, so no refusal dialog
            // appears.
            var number = OrderJobTests.CreateDocument<ReceivedInvoiceViewModel, ReceivedInvoiceActivity, ReceivedInvoiceItemActivity>(Phone, "Beta Market a.s.", "Toner", "1", "900",
                () =>
                {
                    Phone.TapText(SharedStrings.DocHeaderTitle);
                    Phone.Type(Resource.Id.DocText, "Toner");
                    Phone.TapText(SharedStrings.DocDetailTitle);
                    Phone.Type(Resource.Id.supplierDocumentNumberEditText, "FA-2024/0816");
                });
            Phone.TapText(number);
            Phone.Shown<ReceivedInvoiceViewModel>();
            Phone.TapText(SharedStrings.DocLiquidationsTitle);
            Phone.Tap(Resource.Id.addStandaloneLiquidationCommandFab);
            // The view model is kept so that its identity can be compared after the message.
            var payment = Phone.Shown<ReceivedInvoiceLiquidationViewModel>();

            // What deleting the cash expense that paid another received invoice announces.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ItemChangedMessage<ReceivedInvoiceLiquidation>(this, ItemActionEnum.CHANGE, new ReceivedInvoiceLiquidation { Guid = Guid.NewGuid() }), false);

            // Guid.NewGuid matches no payment on this screen, so the screen must stay, still
            // holding the very same view model instance.
            Phone.Screen<ReceivedInvoiceLiquidationActivity>();
            Assert.Same(payment, Phone.Shown<ReceivedInvoiceLiquidationViewModel>());
        }
    }
}
