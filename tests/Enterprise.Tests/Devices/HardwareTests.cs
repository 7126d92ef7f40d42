using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Hardware;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Xunit;

namespace Enterprise.Tests.Devices
{
    /// <summary>The hardware screen of the main menu: the receipt printer, the payment terminal and the scanner.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class HardwareTests
    {
        private readonly StartedProgram program;

        public HardwareTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>Opens a row of the main menu.</summary>
        public static void OpenFromMenu(Phone.Phone phone, string row)
        {
            phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            phone.TapText(row);
        }

        /// <summary>
        /// Opens the hardware screen; the printer search asks for the Bluetooth permission, which nobody grants here, so the
        /// screen warns that Bluetooth printers cannot be used, and the warning is closed.
        /// </summary>
        public static HardwareViewModel OpenHardware(Phone.Phone phone)
        {
            OpenFromMenu(phone, SharedStrings.HardwareTitle);
            var hardware = phone.Shown<HardwareViewModel>();
            phone.Until(() => phone.Dialog().Message == SharedStrings.UnableToWorkWithBluetoothPrinterBecauseAppHasNotBeenGrantedNecessaryPermissions, "the Bluetooth warning");
            phone.Answer(DialogButtonType.Negative);
            phone.Until(() => hardware.HardwarePrintViewModel.PrinterList != null && !hardware.WasChanged, "the printers listed");
            return hardware;
        }

        /// <summary>Picks the row of a spinner that shows the text.</summary>
        public static void PickText(Phone.Phone phone, int spinnerId, string text)
        {
            var spinner = phone.View<Spinner>(spinnerId);
            phone.Pick(spinnerId, Enumerable.Range(0, spinner.Adapter.Count).Single(row => (spinner.Adapter.GetView(row, null, spinner) as TextView)?.Text == text));
        }

        /// <summary>Chooses the network receipt printer on the hardware screen, at this machine's port, and saves it.</summary>
        public static void SetReceiptPrinter(Phone.Phone phone, int port)
        {
            var hardware = OpenHardware(phone);
            PickText(phone, Resource.Id.SettingsSelectedPrinterSpinner, "Net printer");
            phone.Type(Resource.Id.SettingsPrintPrinterIpAddressEditText, "127.0.0.1");
            phone.Type(Resource.Id.SettingsPrintPrinterTcpPortEditText, port.ToString());
            if (hardware.WasChanged)
                phone.TapMenu(Resource.Id.menu_edit_save);
            phone.Until(() => !hardware.WasChanged, "the settings saved");
        }

        /// <summary>Opens the server's issued invoice FV000002 (paid by transfer) from the issued invoice list.</summary>
        public static void OpenServersInvoice(Phone.Phone phone)
        {
            OpenFromMenu(phone, SharedStrings.InvoiceFVList);
            var list = phone.Shown<Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceListViewModel>();
            phone.Until(() => list.Items.Any(invoice => invoice.DocumentNumber == "FV000002"), "the server's invoice listed");
            phone.Pick(Resource.Id.list, list.Items.ToList().FindIndex(invoice => invoice.DocumentNumber == "FV000002"));
            phone.Shown<Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceViewModel>();
            phone.Until(() => phone.Text(Resource.Id.businessPartnerTextView) != "", "the invoice's partner");
        }

        [Fact]
        public void TheReceiptPrinterTerminalAndScannerTypedAreSavedAndReadBackAfterTheProgramStartsAgain()
        {
            program.OpenCompany();
            var hardware = OpenHardware(Phone);

            PickText(Phone, Resource.Id.SettingsSelectedPrinterSpinner, "Net printer");
            Phone.Type(Resource.Id.SettingsPrintPrinterIpAddressEditText, "127.0.0.1");
            Phone.Type(Resource.Id.SettingsPrintPrinterTcpPortEditText, "9101");
            Phone.TapText(SharedStrings.TabHardwarePaymentTerminal);
            Phone.Tap(Resource.Id.isPaymentTerminalUsedSwitch);
            PickText(Phone, Resource.Id.paymentTerminalSpinner, "YOMANI KB");
            Phone.Type(Resource.Id.paymentTerminalIpAddressEditText, "127.0.0.1");
            Phone.Type(Resource.Id.paymentTerminalPortEditText, "2050");
            Phone.TapText(SharedStrings.TabHardwareScanner);
            Phone.Tap(Resource.Id.isTorchAutomaticSwitch);
            Phone.Tap(Resource.Id.isScanningSoundAllowedSwitch);
            Phone.TapMenu(Resource.Id.menu_edit_save);
            Phone.Until(() => !hardware.WasChanged, "the settings saved");

            OpenFromMenu(Phone, SharedStrings.InvoiceFVList); // the screen left, the program closed and started again
            Phone.Shown<Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceListViewModel>();
            Phone.Back();
            Phone.Answer(DialogButtonType.Positive);
            Assert.Null(Phone.Activity);
            Phone.Launch();
            program.MainScreen();
            OpenHardware(Phone);

            Assert.Equal("Net printer", Phone.Text(Resource.Id.SettingsSelectedPrinterSpinner));
            Assert.Equal("127.0.0.1", Phone.Text(Resource.Id.SettingsPrintPrinterIpAddressEditText));
            Assert.Equal("9101", Phone.Text(Resource.Id.SettingsPrintPrinterTcpPortEditText));
            Phone.TapText(SharedStrings.TabHardwarePaymentTerminal);
            Assert.True(Phone.View<Switch>(Resource.Id.isPaymentTerminalUsedSwitch).Checked);
            Assert.Equal("YOMANI KB", Phone.Text(Resource.Id.paymentTerminalSpinner));
            Assert.Equal("127.0.0.1", Phone.Text(Resource.Id.paymentTerminalIpAddressEditText));
            Assert.Equal("2050", Phone.Text(Resource.Id.paymentTerminalPortEditText));
            Phone.TapText(SharedStrings.TabHardwareScanner);
            Assert.True(Phone.View<Switch>(Resource.Id.isTorchAutomaticSwitch).Checked);
            Assert.False(Phone.View<Switch>(Resource.Id.isScanningSoundAllowedSwitch).Checked);
            OpenFromMenu(Phone, SharedStrings.InvoiceFVList);
        }
    }
}
