/*
 * Drives the running app on the phone through an issued invoice's share and print actions, then
 * checks the PDFs that other apps receive. It first selects the "Show pdf" printer in hardware
 * settings. It then edits the invoice's document text and variable symbol and saves, so the PDF
 * carries that symbol. Sharing hands a PDF to the share target; PdfPig reads it back for parties,
 * items, totals and the payment QR code, which ZXing decodes from the page images. Printing then
 * hands a PDF to the viewer app, and reception counts taken before each action tell which handed
 * file belongs to which action.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Droid;
using SkiaSharp;
using UglyToad.PdfPig;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Enterprise.Tests.Devices
{
    /// <summary>An issued invoice as PDF: shared through the device's share target, printed on the PDF printer.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class PdfTests
    {
        /// <summary>
        /// The started program is the xUnit collection fixture, injected through the constructor,
        /// so every test in the collection drives the same running app and phone.
        /// </summary>
        private readonly StartedProgram program;

        public PdfTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        /// <summary>The next files that one of the device's apps takes, after those it had.</summary>
        private DeviceApps.Received NextReception(int had, string package)
        {
            // Waits until the reception list grows past the count taken before the action, so
            // index had is the first file handed over after it, then checks that the expected app
            // took it.
            Phone.Until(() => DeviceApps.Receptions.Count > had, "the file handed to another app");
            var received = DeviceApps.Receptions[had];
            Assert.Equal(package, received.Package);
            return received;
        }

        /// <summary>
        /// Decodes a PNG image and looks only for a QR code, returning null when none is found, so
        /// the caller can pick out the one image that holds a code.
        /// </summary>
        private static string QrCodeText(byte[] png)
        {
            using var bitmap = SKBitmap.Decode(png);
            // ZXing's luminance source is told the bytes are RGBA32, so the bitmap is first copied
            // into the Rgba8888 color type, whatever format it decoded to.
            using var rgba = bitmap.Copy(SKColorType.Rgba8888);
            var source = new RGBLuminanceSource(rgba.Bytes, rgba.Width, rgba.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
            return new BarcodeReaderGeneric { Options = new DecodingOptions { PossibleFormats = new[] { BarcodeFormat.QR_CODE } } }.Decode(source)?.Text;
        }

        [Fact]
        public void AnIssuedInvoiceSharedAsPdfHoldsItsPartiesItemsTotalsAndPaymentQrCodeAndPrintsOnThePdfPrinter()
        {
            program.OpenCompany();
            var hardware = DeviceScreens.OpenHardware(Phone);
            // Save is tapped only when picking the printer changed the setting; if it already held
            // this value, the wait below passes at once.
            DeviceScreens.PickText(Phone, Resource.Id.SettingsSelectedPrinterSpinner, "Show pdf");
            if (hardware.WasChanged)
                Phone.TapMenu(Resource.Id.menu_edit_save);
            Phone.Until(() => !hardware.WasChanged, "the settings saved");
            DeviceScreens.OpenServersInvoice(Phone); // paid by transfer to the company's bank account
            var number = Phone.Text(Resource.Id.documentNumberTextView);
            var partner = Phone.Text(Resource.Id.businessPartnerTextView);
            Phone.TapMenu(Resource.Id.action_edit_mode); // its variable symbol typed on its payment tab (and the text that saving asks for)
            Phone.Editing();
            Phone.Type(Resource.Id.DocText, "Fakturujeme vám dodané zboží:");
            Phone.TapText(SharedStrings.TabPayment);
            Phone.Until(() => Phone.Text(Resource.Id.variableSymbol) != "", "the invoice's variable symbol on its payment tab"); // typed once the tab is bound, which would write over it
            Phone.Type(Resource.Id.variableSymbol, "20260002");
            Phone.TapMenu(Resource.Id.action_edit_mode);
            // Waits for the save to finish, so the share below works on the stored invoice with
            // the new symbol and text.
            Jobs.OrderJobTests.Saved(Phone);

            // Count taken before sharing: NextReception then reads index had for the share and had
            // + 1 for the print below.
            var had = DeviceApps.Receptions.Count;
            Phone.TapMenu(SharedStrings.ListItemActionShare);
            Phone.Dialog().PerformItemClick(0); // the invoice, in the company's language
            var shared = NextReception(had, DeviceApps.SharePackage);

            // The share target gets a send-multiple intent, so the PDF is picked out among the
            // handed files by its extension.
            Assert.Equal(Intent.ActionSendMultiple, shared.Intent.Action);
            var pdf = shared.Files.Single(file => file.Name.EndsWith(".pdf")).Content;
            using (var document = PdfDocument.Open(pdf))
            {
                var page = document.GetPage(1);
                Assert.Contains(number, page.Text);
                Assert.Contains("Novák Obchod s.r.o.", page.Text);
                Assert.Contains(partner, page.Text);
                Assert.Contains("Mlýnek na kávu", page.Text);
                Assert.Contains("Čaj zelený 100 g", page.Text);
                Assert.Contains("557,70", page.Text);
                // Each page image that converts to PNG is scanned, and Single fails if none, or
                // more than one, holds a QR code.
                var qrCode = page.GetImages().Select(image => image.TryGetPng(out var png) ? QrCodeText(png) : null).Single(text => text != null);
                Assert.StartsWith("SPD*1.0*", qrCode);
                Assert.Contains("*ACC:CZ6520100000002001234567+FIOBCZPPXXX*AM:2557.70*CC:CZK*", qrCode);
                Assert.Contains("ID:" + number, qrCode);
                // The star appended to the code text lets this match even when the variable symbol
                // is the last field and has no closing star of its own.
                Assert.Contains("*X-VS:20260002*", qrCode + "*");
            }

            Phone.TapMenu(SharedStrings.ListItemActionPrintReceipt);
            Phone.Dialog().PerformItemClick(0);
            // The second reception after the count taken before sharing, so it must come from the
            // viewer and not the share target.
            var printed = NextReception(had + 1, DeviceApps.ViewerPackage);

            Assert.Equal(Intent.ActionView, printed.Intent.Action);
            using (var document = PdfDocument.Open(printed.Files.Single().Content))
                Assert.Contains(number, document.GetPage(1).Text);
            Phone.Back();
        }
    }
}
