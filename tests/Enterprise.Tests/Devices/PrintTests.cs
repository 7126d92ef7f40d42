using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Droid;
using Xunit;

namespace Enterprise.Tests.Devices
{
    /// <summary>Documents printed from their screens on the network receipt printer.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class PrintTests
    {
        private readonly StartedProgram program;

        public PrintTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        [Fact]
        public void AnIssuedInvoicePrintedFromItsScreenComesOutOfTheReceiptPrinter()
        {
            // Disposed when the test ends, so each test gets its own printer and port.
            using var printer = new ReceiptPrinter.ReceiptPrinter();
            program.OpenCompany();
            DeviceScreens.SetReceiptPrinter(Phone, printer.Port);
            DeviceScreens.OpenServersInvoice(Phone); // paid by transfer to the company's bank account
            var number = Phone.Text(Resource.Id.documentNumberTextView);
            var partner = Phone.Text(Resource.Id.businessPartnerTextView);

            Phone.TapMenu(SharedStrings.ListItemActionPrintReceipt);
            // The dialog's title shows that the print action, and not another menu action, opened
            // it.
            Assert.Equal(SharedStrings.ListItemActionPrintReceipt, Phone.Dialog().Title);
            Phone.Dialog().PerformItemClick(0); // the invoice, in the company's language
            var receipt = printer.NextReceipt();

            Assert.Contains(number, receipt);
            Assert.Contains(partner, receipt);
            Assert.Contains("Mlýnek na kávu", receipt);
            Assert.Contains("Čaj zelený 100 g", receipt);
            Assert.Contains("557,70", receipt);
            Phone.Back();
        }

        [Fact]
        public void ASaleVoucherPrintedFromItsScreenComesOutOfTheReceiptPrinter()
        {
            using var printer = new ReceiptPrinter.ReceiptPrinter();
            program.OpenCompany();
            DeviceScreens.SetReceiptPrinter(Phone, printer.Port);
            // Returns the new voucher's number, which the receipt must then show.
            var number = DeviceScreens.NewSaleVoucher(Phone, "Espresso", "3", "40", "Hotově", "200", "Beta Market a.s.");

            Phone.TapMenu(SharedStrings.ListItemActionPrintReceipt);
            Assert.Equal(SharedStrings.ListItemActionPrintReceipt, Phone.Dialog().Title);
            Phone.Dialog().PerformItemClick(0);
            var receipt = printer.NextReceipt();

            Assert.Contains(number, receipt);
            Assert.Contains("Beta Market a.s.", receipt);
            Assert.Contains("Espresso", receipt);
            // Worked: 3 × 40 = 120, and 120 × 1.21 = 145.20.
            Assert.Contains("145,20", receipt); // 3 x 40 with VAT at 21 %
            Phone.Back();
        }
    }
}
