/*
 * Runs an end-to-end check on the phone. It opens the hardware screen from a freshly opened
 * company and sets the receipt printer, payment terminal and scanner values across three tabs,
 * then saves. It leaves the screen, closes the program through the back dialog and launches it
 * again. Finally it reads every value back from the views. Phone helpers perform the taps, typing,
 * menu actions and dialog answers, and Until polls until a condition holds. The test has no
 * Dispose; it ends by opening the invoice list.
 */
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

        /// <summary>
        /// Shortcut to the fixture's phone driver.
        /// </summary>
        private Phone.Phone Phone => program.Phone;

        [Fact]
        public void TheReceiptPrinterTerminalAndScannerTypedAreSavedAndReadBackAfterTheProgramStartsAgain()
        {
            // Opening the company first makes the test start on the main screen.
            program.OpenCompany();
            var hardware = DeviceScreens.OpenHardware(Phone);
            // A missing menu item counts as hidden, through ?. and ?? false.
            Assert.False(Phone.Activity.OptionsMenu.FindItem(Resource.Id.menu_edit_save)?.IsVisible ?? false); // the menu shown: no save before a change

            DeviceScreens.PickText(Phone, Resource.Id.SettingsSelectedPrinterSpinner, "Net printer");
            Phone.Type(Resource.Id.SettingsPrintPrinterIpAddressEditText, "127.0.0.1");
            Phone.Type(Resource.Id.SettingsPrintPrinterTcpPortEditText, "9101");
            Phone.TapText(SharedStrings.TabHardwarePaymentTerminal);
            Phone.Tap(Resource.Id.isPaymentTerminalUsedSwitch);
            DeviceScreens.PickText(Phone, Resource.Id.paymentTerminalSpinner, "YOMANI KB");
            Phone.Type(Resource.Id.paymentTerminalIpAddressEditText, "127.0.0.1");
            Phone.Type(Resource.Id.paymentTerminalPortEditText, "2050");
            Phone.TapText(SharedStrings.TabHardwareScanner);
            // Each tap flips its switch; after the restart, the torch is expected on and the
            // scanning sound off.
            Phone.Tap(Resource.Id.isTorchAutomaticSwitch);
            Phone.Tap(Resource.Id.isScanningSoundAllowedSwitch);
            Phone.TapMenu(Resource.Id.menu_edit_save);
            // The view model clears WasChanged once the save has finished.
            Phone.Until(() => !hardware.WasChanged, "the settings saved");

            DeviceScreens.OpenFromMenu(Phone, SharedStrings.InvoiceFVList); // the screen left, the program closed and started again
            // Waits until the invoice list is really shown before pressing back.
            Phone.Shown<Pohoda.Core.ViewModels.Documents.IssuedInvoice.IssuedInvoiceListViewModel>();
            Phone.Back();
            // Back on the list asks a question; the positive answer closes the program, which the
            // null Activity confirms.
            Phone.Answer(DialogButtonType.Positive);
            Assert.Null(Phone.Activity);
            Phone.Launch();
            // The relaunched program is brought to its main screen before the hardware screen is
            // reopened.
            program.MainScreen();
            DeviceScreens.OpenHardware(Phone);

            Assert.Equal("Net printer", Phone.Text(Resource.Id.SettingsSelectedPrinterSpinner));
            Assert.Equal("127.0.0.1", Phone.Text(Resource.Id.SettingsPrintPrinterIpAddressEditText));
            Assert.Equal("9101", Phone.Text(Resource.Id.SettingsPrintPrinterTcpPortEditText));
            // Each tab's views are read only after switching to that tab, as they were while
            // typing.
            Phone.TapText(SharedStrings.TabHardwarePaymentTerminal);
            Assert.True(Phone.View<Switch>(Resource.Id.isPaymentTerminalUsedSwitch).Checked);
            Assert.Equal("YOMANI KB", Phone.Text(Resource.Id.paymentTerminalSpinner));
            Assert.Equal("127.0.0.1", Phone.Text(Resource.Id.paymentTerminalIpAddressEditText));
            Assert.Equal("2050", Phone.Text(Resource.Id.paymentTerminalPortEditText));
            Phone.TapText(SharedStrings.TabHardwareScanner);
            Assert.True(Phone.View<Switch>(Resource.Id.isTorchAutomaticSwitch).Checked);
            Assert.False(Phone.View<Switch>(Resource.Id.isScanningSoundAllowedSwitch).Checked);
            // The test ends on the invoice list rather than on the hardware screen.
            DeviceScreens.OpenFromMenu(Phone, SharedStrings.InvoiceFVList);
        }
    }
}
