using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Hardware;
using Pohoda.Droid;
using Pohoda.Droid.Views;

namespace Enterprise.Tests.Devices
{
    /// <summary>What the device jobs do on the main screen and the hardware screen (shared with the Slovak app's tests).</summary>
    public static class DeviceScreens
    {
        /// <summary>Opens a row of the main menu.</summary>
        public static void OpenFromMenu(Phone.Phone phone, string row)
        {
            phone.Screen<MainActivity>().DrawerLayout.OpenDrawer((int)GravityFlags.Start);
            phone.TapText(row);
        }

        /// <summary>
        /// Opens the hardware screen; in the Czech app the printer search asks for the Bluetooth permission, which nobody
        /// grants here, so the screen warns that Bluetooth printers cannot be used, and the warning is closed (the Slovak
        /// app searches no Bluetooth printers).
        /// </summary>
        public static HardwareViewModel OpenHardware(Phone.Phone phone)
        {
            OpenFromMenu(phone, SharedStrings.HardwareTitle);
            var hardware = phone.Shown<HardwareViewModel>();
            if (Pohoda.Core.Util.ApplicationLocale.IsCzech)
            {
                phone.Until(() => phone.Dialog().Message == SharedStrings.UnableToWorkWithBluetoothPrinterBecauseAppHasNotBeenGrantedNecessaryPermissions, "the Bluetooth warning");
                phone.Answer(DialogButtonType.Negative);
            }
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

        /// <summary>
        /// A new sale voucher from the sale voucher list (main menu): its text (and partner, picked), the item added on its items tab (name, quantity and
        /// price typed), its payment on the payments tab given the payment type and the amount received, saved; returns
        /// its number shown on the header, the voucher's screen left open.
        /// </summary>
        public static string NewSaleVoucher(Phone.Phone phone, string item, string quantity, string price, string paymentType, string received, string partner = null)
        {
            OpenFromMenu(phone, SharedStrings.InvoicePRList);
            phone.Shown<Pohoda.Core.ViewModels.Documents.SaleVoucher.SaleVoucherListViewModel>();
            phone.Tap(Resource.Id.fab);
            phone.Screen<Pohoda.Droid.Views.Documents.SaleVoucherActivity>();
            phone.Shown<Pohoda.Core.ViewModels.Documents.SaleVoucher.SaleVoucherViewModel>();
            phone.Type(Resource.Id.DocText, item);
            if (partner != null)
            {
                phone.Tap(Resource.Id.businessPartnerImageButton);
                phone.Screen<Pohoda.Droid.Views.Pickers.BusinessPartnerPickerActivity>();
                phone.TapText(partner);
                phone.Screen<Pohoda.Droid.Views.Documents.SaleVoucherActivity>();
                phone.Until(() => phone.Text(Resource.Id.businessPartnerTextView) == partner, "the partner on the header");
            }
            phone.TapText(SharedStrings.DocDetailItems);
            phone.Tap(Resource.Id.newItemCommandFab);
            phone.Screen<Pohoda.Droid.Views.Documents.SaleVoucherItemActivity>();
            phone.Type(Resource.Id.nameMultiLineTextView, item);
            phone.Type(Resource.Id.quantityEditText, quantity);
            phone.Type(Resource.Id.unitPriceEditText, price);
            phone.TapMenu(Resource.Id.action_edit_mode);
            phone.Screen<Pohoda.Droid.Views.Documents.SaleVoucherActivity>();

            phone.TapText(SharedStrings.DocLiquidationsTitle);
            phone.Pick(Resource.Id.recyclerView, 0);
            phone.Screen<Pohoda.Droid.Views.Documents.SaleVoucherPaymentActivity>();
            PickText(phone, Resource.Id.paymentTypeSpinner, paymentType);
            phone.Type(Resource.Id.FragmentInputPaymentReceivedAmount, received);
            phone.TapMenu(Resource.Id.action_edit_mode);
            phone.Screen<Pohoda.Droid.Views.Documents.SaleVoucherActivity>();

            phone.TapMenu(Resource.Id.action_edit_mode);
            phone.Until(() => phone.Activity.OptionsMenu.FindItem(Pohoda.Droid.Views.Documents.SaleVoucherActivity.ActionMenuId) != null, "the saved voucher's actions");
            phone.TapText(SharedStrings.DocHeaderTitle);
            return phone.Text(Resource.Id.documentNumberTextView);
        }
    }
}
