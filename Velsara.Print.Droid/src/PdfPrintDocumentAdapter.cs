/*
 * Passes an existing PDF file to the Android print framework unchanged. OnLayout describes it as
 * one document named after the file, and OnWrite then copies its bytes into the file descriptor
 * the framework supplies.
 */
using Android.OS;
using Android.Print;
using Java.IO;
using System.IO;

namespace Velsara.Print.Droid
{
    public class PdfPrintDocumentAdapter : PrintDocumentAdapter
    {
        readonly Java.IO.File pdfFile;

        public PdfPrintDocumentAdapter(Java.IO.File pdfFile)
        {
            this.pdfFile = pdfFile;
        }

        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal? cancellationSignal, LayoutResultCallback? callback, Bundle? extras)
        {
            // A cancelled layout is answered with OnLayoutCancelled and no document info.
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }

            var printInfo = new PrintDocumentInfo.Builder(pdfFile.Name)
                .SetContentType(PrintContentType.Document)
                .Build();

            // Passing true reports that the content changed, so the framework asks for a write
            // after this layout.
            callback.OnLayoutFinished(printInfo, true);
        }

        public override void OnWrite(PageRange[]? pages, ParcelFileDescriptor? destination, CancellationSignal? cancellationSignal, WriteResultCallback? callback)
        {
            try
            {
                using var inStream = new FileInputStream(pdfFile);
                using var outStream = new FileOutputStream(destination.FileDescriptor);

                var buf = new byte[1024];

                int size;

                // The requested page ranges are ignored. The whole file is copied in 1024-byte
                // chunks until Read returns no more bytes, and AllPages is then reported.
                while ((size = inStream.Read(buf)) > 0)
                {
                    outStream.Write(buf, 0, size);
                }

                callback.OnWriteFinished(new[] { PageRange.AllPages });
                inStream.Close();
                outStream.Close();
            }
            catch (Java.IO.IOException e)
            {
                // A missing file or a failed copy is reported to the framework, which ends the job.
                callback.OnWriteFailed(e.Message);
            }
        }
    }
}
