/*
 * Drives the app's eKasa flow end to end against a FiscalProUnit, which records the commands it
 * receives and the receipts it issues. The test first enters the unit's address and port on the
 * hardware screen and saves them. It then issues one cash sale voucher and checks the total's
 * rounding, the commands sent, and the UID and OKP copied back onto the voucher. From the voucher
 * list it prints the X and Z reports, then puts the unit out of paper and checks that both reports
 * show the unit's error. Each step waits on the screen or the unit, so the steps must run in this
 * order.
 */
using System.Linq;
using Android.App;
using EkasaUnit;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Droid;
using Xunit;

namespace Enterprise.Tests.Devices
{
    /// <summary>The Slovak app's eKasa unit, set on the hardware screen: sale vouchers and the daily reports printed on it.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class EkasaTests
    {
        private readonly StartedProgram program;

        public EkasaTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>
        /// Formats an amount the way the screen shows it: two decimals with group separators in the
        /// current UI culture, then the home currency shortcut. Text comparisons against the view
        /// then match exactly.
        /// </summary>
        private static string Price(decimal amount) => amount.ToString("N2", System.Globalization.CultureInfo.CurrentUICulture) + " " + SharedStrings.HomeCurrencyShortcut;

        [Fact]
        public void ACashSaleVoucherRoundedTo5CentsPrintedOnTheEkasaUnitGetsItsUidAndOkpTheListPrintsTheXAndZReportsAndTheUnitsErrorIsShownForBoth()
        {
            // Disposed when the test method ends, after the last error dialog has been answered.
            using var unit = new FiscalProUnit();
            program.OpenCompany();
            var hardware = DeviceScreens.OpenHardware(Phone);
            Phone.TapText(SharedStrings.TabHardwareEkasa);
            // The printer spinner can be set only after the view model has listed the units.
            Phone.Until(() => hardware.HardwareEkasaViewModel.SelectedPrinter != null, "the eKasa units listed");
            DeviceScreens.PickText(Phone, Resource.Id.SettingsEkasaSelectedPrinterSpinner, Velsara.Print.Resources.Strings.PrinterNameFiscalProVx675);
            Phone.Type(Resource.Id.SettingsEkasaPrinterIpAddressEditText, unit.Address);
            // Read before the field is emptied, so the assertion after it can show that an empty
            // entry leaves the stored port unchanged.
            var port = hardware.HardwareEkasaViewModel.DeviceSettings.SelectedEkasaPrinterTcpPort;
            Phone.Type(Resource.Id.SettingsEkasaPrinterTcpPortEditText, ""); // emptied, no number: the port stays as it was
            Assert.Equal(port, hardware.HardwareEkasaViewModel.DeviceSettings.SelectedEkasaPrinterTcpPort);
            Phone.Type(Resource.Id.SettingsEkasaPrinterTcpPortEditText, unit.Port.ToString());
            Phone.TapMenu(Resource.Id.menu_edit_save);
            // Waits for the save to finish, so the unit's settings are stored before a voucher is
            // printed.
            Phone.Until(() => !hardware.WasChanged, "the settings saved");

            // 9,53 with VAT at 23 %, paid in cash: rounded to 5 cents, 9,55
            DeviceScreens.NewSaleVoucher(Phone, "Espresso", "1", "7,75", "V hotovosti", "20");
            Phone.TapText(SharedStrings.DocVatTitle);
            // 1 × 7,75 at 23 % is 9,5325, shown as 9,53. Paying in cash rounds that to the nearest
            // 5 cents, 9,55.
            Phone.Until(() => Phone.Text(Resource.Id.totalPriceTextView) == Price(9.55m), "the total rounded to 5 cents");
            Assert.Equal(Price(9.53m), Phone.Text(Resource.Id.priceHighWithVatTextView)); // the items' total at 23 %
            Phone.TapMenu(SharedStrings.ListItemActionPrintReceipt);
            Phone.Until(() => unit.Receipts.Count == 1, "the receipt issued");
            var receipt = unit.Receipts.Values.Single();
            Assert.Contains("FTOTA9.53", unit.Commands); // the items' total, with the cash payment's rounding
            // The 0.02 here is 9.55 less 9.53, the amount the 5-cent rounding adds.
            Assert.Contains("FPAYD0.02", unit.Commands);
            Phone.TapText(SharedStrings.EkasaDocumentTabTitle);
            // The UID and OKP shown on the voucher must be the ones the unit returned for its
            // single receipt.
            Phone.Until(() => Phone.Text(Resource.Id.ekasaDocumentUuidTextView) == receipt.Uid, "the UID on the voucher");
            Assert.Equal(receipt.Okp, Phone.Text(Resource.Id.ekasaBusinessVerificationCodeTextView));

            Phone.Back(); // the sale voucher list
            Phone.Shown<Pohoda.Core.ViewModels.Documents.SaleVoucher.SaleVoucherListViewModel>();
            Phone.TapMenu(Resource.Id.action_print_list);
            Phone.Dialog().PerformItemClick(0); // the X report (daily continuous closing)
            // Only the start of the command is matched, so whatever follows it may vary.
            Phone.Until(() => unit.Commands.Any(command => command.StartsWith("FXREPF")), "the X report printed");
            Phone.TapMenu(Resource.Id.action_print_list);
            Phone.Dialog().PerformItemClick(1); // the Z report (daily closing), asked first
            Assert.Equal(SharedStrings.AreYouSureYouWantToPrintEkasaDailyReport, Phone.Dialog().Message);
            // The Z report reaches the unit only after this confirmation is accepted.
            Phone.Answer(DialogButtonType.Positive);
            Phone.Until(() => unit.Commands.Contains("FZREP"), "the Z report printed");

            unit.IsPaperOut = true; // the unit answers the next X report with its error
            Phone.TapMenu(Resource.Id.action_print_list);
            Phone.Dialog().PerformItemClick(0);
            // The error arrives asynchronously, so the test waits for the error dialog's title
            // before it reads the message.
            Phone.Until(() => Phone.Dialog().Title == SharedStrings.PrintToEkasaPrinter, "the unit's error shown");
            Assert.Equal(Velsara.eKasa.Resources.Strings.PrinterIsOutOfPaper, Phone.Dialog().Message);
            // Dismissing the error leaves the list ready for the next print.
            Phone.Answer(DialogButtonType.Negative);
            Phone.TapMenu(Resource.Id.action_print_list);
            Phone.Dialog().PerformItemClick(1); // the Z report, refused the same way
            // Accepts the Z report's confirmation. The unit's error dialog then takes its place,
            // so the wait is on the message and the title is checked afterwards.
            Phone.Answer(DialogButtonType.Positive);
            Phone.Until(() => Phone.Dialog().Message == Velsara.eKasa.Resources.Strings.PrinterIsOutOfPaper, "the unit's error shown for the Z report");
            Assert.Equal(SharedStrings.PrintToEkasaPrinter, Phone.Dialog().Title);
            Phone.Answer(DialogButtonType.Negative);
        }
    }
}
