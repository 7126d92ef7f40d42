/*
 * Drives DroidPrintService and PdfPrintDocumentAdapter on the device. The tests cover the printers
 * offered when PDF output is asked for, and raw bytes sent to a loopback TCP listener standing in
 * for a network printer. They also cover the refusal of a host name as a printer address, and the
 * hand-off of a PDF file to a print activity whose adapter copies the file into the spool. Two
 * nested helpers capture what the platform hands back: the activity's intent extra and the
 * adapter's write callback.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Print;
using Velsara.Print.Constants;
using Velsara.Print.Droid;
using Velsara.Print.Droid.Services;
using Velsara.Print.Utils;
using Xunit;

namespace Enterprise.Tests.PrintDroid
{
    public class DroidPrintServiceTests
    {
        [Fact]
        public void OffersThePdfNetworkAndSharedPrintersOnADeviceWithoutBluetoothOrUsbPrinters()
        {
            var printers = new DroidPrintService().SearchPrinters(includePdfPrint: true).ToList();

            // Order matters here: the PDF file, PDF share and Android print API entries come
            // first, then TCP and SMB, so the TCP entry is at index 3; without includePdfPrint, no
            // PDF-port entry is offered.
            Assert.Equal(new[] { PrintHelper.PdfPrinterInfo.MacAddress, PrintHelper.PdfShareInfo.MacAddress, PrintHelper.PdfAndroidApiPrintInfo.MacAddress, PrintHelper.TcpInfo.MacAddress, PrintHelper.SmbInfo.MacAddress },
                printers.Select(p => p.MacAddress));
            Assert.Equal(PrinterPort.TCP, printers[3].PrinterPort);
            Assert.DoesNotContain(new DroidPrintService().SearchPrinters(), p => p.PrinterPort == PrinterPort.PDF);
        }

        [Fact]
        public async Task SendsTheDocumentToANetworkPrinter()
        {
            // Port 0 lets the system choose a free port, which is read back from the local
            // endpoint.
            var printer = new TcpListener(IPAddress.Loopback, 0);
            printer.Start();
            try
            {
                var port = ((IPEndPoint)printer.LocalEndpoint).Port;
                var received = Task.Run(async () =>
                {
                    using var client = await printer.AcceptTcpClientAsync();
                    using var buffer = new MemoryStream();
                    // CopyToAsync ends only when the client closes its side, so the received task
                    // completes only once TcpPrint has closed the connection; the ten-second
                    // WaitAsync keeps the test from hanging otherwise.
                    await client.GetStream().CopyToAsync(buffer);
                    return buffer.ToArray();
                });
                var document = new byte[] { 0x1B, 0x40, (byte)'O', (byte)'K', 0x0A };

                await new DroidPrintService().TcpPrint(document, "127.0.0.1", port);

                Assert.Equal(document, await received.WaitAsync(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                printer.Stop();
            }
        }

        [Fact]
        public async Task RefusesAPrinterAddressThatIsNoIpAddress()
        {
            // The message must equal the resource text formatted with the rejected address.
            var error = await Assert.ThrowsAsync<Exception>(() => new DroidPrintService().TcpPrint(new byte[] { 1 }, "printer.local", 9100));
            Assert.Equal(string.Format(Velsara.Print.Resources.Strings.WrongFormatOfPrinterIp, "printer.local"), error.Message);
        }

        private class PrintActivity : Activity
        {
            /// <summary>
            /// Static so that the test can read what the activity, which Android creates, received
            /// in its intent.
            /// </summary>
            public static string PdfPath;

            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                PdfPath = Intent.GetStringExtra("PdfPath");
            }
        }

        private class WriteResult : PrintDocumentAdapter.WriteResultCallback
        {
            /// <summary>
            /// Records which callback the adapter chose: a successful write leaves Error null, and
            /// a failed one leaves Pages null.
            /// </summary>
            public PageRange[] Pages;
            public string Error;
            public override void OnWriteFinished(PageRange[] pages) => Pages = pages;
            public override void OnWriteFailed(string error) => Error = error;
        }

        [Fact]
        public void HandsThePdfToTheSystemPrintFramework()
        {
            var pdf = Path.GetTempFileName();
            try
            {
                // A 3000-byte file whose bytes wrap from 255 back to 0, so the spooled copy can be
                // compared byte for byte.
                var content = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
                File.WriteAllBytes(pdf, content);

                new DroidPrintService().AndroidApiPrint(pdf, typeof(PrintActivity));
                var started = new System.Threading.ManualResetEventSlim();
                new Handler(Looper.MainLooper).Post(started.Set); // the activity is made on the main thread before this
                // The posted Set runs only after work already queued on the main thread, so
                // PdfPath has been captured once the wait succeeds.
                Assert.True(started.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(pdf, PrintActivity.PdfPath);

                var spooled = new MemoryStream();
                var result = new WriteResult();
                // Only page 0 is asked for, yet the test expects the whole file copied and exactly
                // one range, the shared AllPages instance, reported back.
                new PdfPrintDocumentAdapter(new Java.IO.File(PrintActivity.PdfPath))
                    .OnWrite(new[] { new PageRange(0, 0) }, new ParcelFileDescriptor(spooled), new CancellationSignal(), result);

                Assert.Equal(content, spooled.ToArray());
                Assert.Same(PageRange.AllPages, Assert.Single(result.Pages));
            }
            finally
            {
                File.Delete(pdf);
            }
        }

        [Fact]
        public void ReportsAFailedWriteWhenThePdfIsGone()
        {
            var result = new WriteResult();

            // A fresh GUID name in the temp folder names a file that does not exist, so the write
            // must end in OnWriteFailed.
            new PdfPrintDocumentAdapter(new Java.IO.File(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf")))
                .OnWrite(new[] { PageRange.AllPages }, new ParcelFileDescriptor(new MemoryStream()), new CancellationSignal(), result);

            Assert.NotNull(result.Error);
            Assert.Null(result.Pages);
        }
    }
}
