/*
 * Sale vouchers are paid by card through the phone's screens against a local BProtocolTerminal,
 * and the outcome is checked both on the server and on the voucher's payment screen. PayByCard
 * points the hardware screen's terminal settings at that terminal's port and builds a one-item
 * voucher whose payment is switched to card. SavedPayment and Status read the server's copy of
 * that voucher's single payment. The last test calls PaymentTerminalService directly with the
 * device's port cleared, and restores the port afterwards so that later tests in the shared
 * program keep their settings.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Enterprise.Tests.Core;
using Enterprise.Tests.Jobs;
using MvvmCross;
using PaymentTerminal;
using Pohoda.Core;
using Pohoda.Core.PaymentTerminals;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Droid;
using Pohoda.Droid.Views.Documents;
using Velsara.Terminals.Enums;
using Xunit;

namespace Enterprise.Tests.Devices
{
    /// <summary>Sale vouchers paid by card through the payment terminal of the hardware settings.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class CardPaymentTests
    {
        private readonly StartedProgram program;

        public CardPaymentTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>
        /// The terminal set on the hardware screen (used, YOMANI KB, at this machine's port); then a new sale voucher with
        /// one item, its payment changed to the card on the payments tab: saved, the voucher is saved and its payment sent
        /// to the terminal.
        /// </summary>
        private SaleVoucherViewModel PayByCard(BProtocolTerminal terminal, string text, string price)
        {
            // Opening the company first brings the phone back to the main screen, whatever screen
            // the previous test left open.
            program.OpenCompany();
            var hardware = DeviceScreens.OpenHardware(Phone);
            Phone.TapText(SharedStrings.TabHardwarePaymentTerminal);
            // A tap toggles the switch, so it is tapped only when it is off; a switch left on by
            // an earlier test would otherwise be turned off.
            if (!Phone.View<Switch>(Resource.Id.isPaymentTerminalUsedSwitch).Checked)
                Phone.Tap(Resource.Id.isPaymentTerminalUsedSwitch);
            DeviceScreens.PickText(Phone, Resource.Id.paymentTerminalSpinner, "YOMANI KB");
            Phone.Type(Resource.Id.paymentTerminalIpAddressEditText, "127.0.0.1");
            Phone.Type(Resource.Id.paymentTerminalPortEditText, terminal.Port.ToString());
            // Save is tapped only once the view model reports a change. The second wait confirms
            // the save cleared that flag, so the voucher made next works with the new port.
            Phone.Until(() => hardware.WasChanged, "the terminal's settings changed"); // its port is new
            Phone.TapMenu(Resource.Id.menu_edit_save);
            Phone.Until(() => !hardware.WasChanged, "the settings saved");

            DeviceScreens.OpenFromMenu(Phone, SharedStrings.InvoicePRList);
            Phone.Shown<SaleVoucherListViewModel>();
            Phone.Tap(Resource.Id.fab);
            Phone.Screen<SaleVoucherActivity>();
            var voucher = Phone.Shown<SaleVoucherViewModel>();
            Phone.Type(Resource.Id.DocText, text);
            Phone.TapText(SharedStrings.DocDetailItems);
            Phone.Tap(Resource.Id.newItemCommandFab);
            Phone.Screen<SaleVoucherItemActivity>();
            Phone.Type(Resource.Id.nameMultiLineTextView, text);
            Phone.Type(Resource.Id.quantityEditText, "1");
            Phone.Type(Resource.Id.unitPriceEditText, price);
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Screen<SaleVoucherActivity>();
            Phone.TapText(SharedStrings.DocLiquidationsTitle);
            // Row 0 of the payments tab is the voucher's payment; picking it opens the payment
            // screen, where its type is switched to card.
            Phone.Pick(Resource.Id.recyclerView, 0);
            Phone.Screen<SaleVoucherPaymentActivity>();
            DeviceScreens.PickText(Phone, Resource.Id.paymentTypeSpinner, "Kartou");
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Screen<SaleVoucherActivity>();
            return voucher;
        }

        /// <summary>The voucher of that text as the server holds it, and its one payment.</summary>
        private System.Text.Json.Nodes.JsonNode SavedPayment(string text) =>
            new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company).Send(HttpMethod.Get, "salevoucher").AsArray()
                .Single(d => (string)d["Text"] == text)["SaleVoucherPayments"].AsArray().Single();

        /// <summary>
        /// The server holds the status as a JSON string containing the enum's number, so it is read
        /// as text and parsed before the cast.
        /// </summary>
        private static PaymentTerminalStatusEnum Status(System.Text.Json.Nodes.JsonNode payment) =>
            (PaymentTerminalStatusEnum)int.Parse((string)payment["PaymentTerminalStatus"]);

        [Fact]
        public void AVoucherPaidByCardIsApprovedByTheTerminalAndKeepsItsResultOnThePayment()
        {
            // The using declaration disposes the terminal when the test ends.
            using var terminal = new BProtocolTerminal();
            // A random six-character suffix makes the text unique, so SavedPayment's Single finds
            // only this test's voucher among all those on the server.
            var text = "Kartou " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // A net price of 40 at 21 % gives 40 × 1.21 = 48.40, the amount asserted below.
            PayByCard(terminal, text, "40"); // 48.40 with VAT

            // The terminal receives the messages asynchronously, so the count is awaited before
            // the types are compared.
            Phone.Until(() => terminal.ReceivedTransactionTypes.Count == 2, "the purchase and its confirmation at the terminal");
            Assert.Equal(new[] { "00", "" }, terminal.ReceivedTransactionTypes);
            var saved = SavedPayment(text);
            // saved is reassigned inside the wait, so after it passes it holds the approved copy
            // read last rather than the first read above.
            Phone.Until(() => Status(saved = SavedPayment(text)) == PaymentTerminalStatusEnum.Success, "the approved payment on the server");
            var symbol = (string)saved["VariableSymbol"]; // the day, the terminal's id and the card's last four digits
            // The expected symbol is today's date as yyyyMMdd, then the terminal's id, then
            // exactly four digits.
            Assert.Matches("^" + DateTime.Now.ToString("yyyyMMdd") + terminal.TerminalId + "[0-9]{4}$", symbol);
            Assert.Equal(48.40m, (decimal)saved["ReceivedAmount"]);

            // The phone must show the same symbol as the server, with the sent-to-terminal switch
            // checked.
            Phone.Pick(Resource.Id.recyclerView, 0);
            Phone.Screen<SaleVoucherPaymentActivity>();
            Assert.Equal(symbol, Phone.Text(Resource.Id.FragmentInputPaymentFromCardVariableSymbol));
            Assert.Equal(SharedStrings.IsPaymentSentToTerminal, Phone.Text(Resource.Id.CustomComponentSwitchWithTwoStates));
            Assert.True(Phone.View<Switch>(Resource.Id.CustomComponentSwitchWithTwoStates).Checked);
            Phone.Back();
            Phone.Screen<SaleVoucherActivity>();
        }

        [Fact]
        public void AnAmountTheTerminalDeclinesShowsTheDeclineAndTheVoucherIsNotPaidByCard()
        {
            using var terminal = new BProtocolTerminal();
            var text = "Kartou " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // A net price of 9000 gives 9000 × 1.21 = 10 890 with VAT.
            var voucher = PayByCard(terminal, text, "9000"); // 10 890 with VAT, over the terminal's limit

            var decline = Phone.Dialog();
            Assert.Equal(SharedStrings.SendingPaymentToPaymentTerminal, decline.Title);
            Assert.StartsWith(BProtocolTerminal.DeclinedResponseCode, decline.Message);
            Phone.Answer(DialogButtonType.Negative); // its Close button

            var saved = SavedPayment(text);
            // A declined payment stays Waiting and gets no variable symbol, so it can be sent
            // again.
            Assert.Equal(PaymentTerminalStatusEnum.Waiting, Status(saved)); // still to be sent
            Assert.True(string.IsNullOrEmpty((string)saved["VariableSymbol"]));
            Phone.Saved(); // the voucher saved with its payment still to be sent
            // In edit mode, picking the unsent payment raises a question; answering Negative and
            // leaving edit mode keeps the voucher as it was, which Saved confirms.
            Phone.TapMenu(Resource.Id.action_edit_mode);
            Phone.Until(() => voucher.IsInEditMode, "the voucher in edit mode");
            Phone.Pick(Resource.Id.recyclerView, 0);
            Assert.Equal(SharedStrings.QuestionCanEditPayment, Phone.Dialog().Message); // asked for a payment not yet sent
            Phone.Answer(DialogButtonType.Negative);
            Phone.TapMenu(Resource.Id.action_edit_mode); // left unchanged
            Phone.Saved();
        }

        [Fact]
        public async Task APaymentSentWhileTheTerminalHasNoPortIsRefusedAndStaysWaitingToBeSentAgain()
        {
            program.OpenCompany();
            // These are the running app's own device settings, so the change reaches the service
            // without going through the hardware screen.
            var settings = App.Session.DeviceSettings;
            var port = settings.PaymentTerminalPort;
            settings.PaymentTerminalPort = null; // the device's terminal without its port
            try
            {
                var payment = new Pohoda.Core.DataModels.SaleVoucherPayment { PaymentTerminalStatus = PaymentTerminalStatusEnum.Waiting, ReceivedAmountInHomeCurrency = 48.40m };
                // The payment is built in the test and never saved; only the service's answer and
                // the payment's status are checked.
                var result = await Mvx.IoCProvider.Resolve<PaymentTerminalService>().SendSaleVoucherPaymentToPaymentTerminal(payment, "PR000001");

                Assert.Equal((false, SharedStrings.IncorrectPaymentTerminalSettingsInHardwareAgenda), (result.IsOk, result.Message));
                Assert.Equal(PaymentTerminalStatusEnum.Waiting, payment.PaymentTerminalStatus);
            }
            finally
            {
                // The port is restored in finally, so a failed assertion cannot leave the shared
                // program without its terminal port.
                settings.PaymentTerminalPort = port;
            }
        }
    }
}
