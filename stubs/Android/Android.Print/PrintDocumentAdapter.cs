// Stand-in for Mono.Android's Android.Print (PrintDocumentAdapter with its callbacks,
// PrintAttributes, PrintDocumentInfo, PageRange): what the system print framework hands an app's
// adapter. No print service runs here.
using Android.OS;
using Android.Runtime;

namespace Android.Print
{
    public enum PrintContentType
    {
        Unknown = -1,
        Document = 0,
        Photo = 1,
    }

    /// <summary>
    /// Holds none of the media size, resolution, margins or color mode that Android's
    /// PrintAttributes carries.
    /// </summary>
    [Register("android/print/PrintAttributes", DoNotGenerateAcw = true)]
    public sealed class PrintAttributes : Java.Lang.Object
    {
    }

    [Register("android/print/PageRange", DoNotGenerateAcw = true)]
    public sealed class PageRange : Java.Lang.Object
    {
        public PageRange(int start, int end) { Start = start; End = end; }

        public static PageRange AllPages { get; } = new PageRange(0, int.MaxValue);

        public int Start { get; }
        public int End { get; }
    }

    [Register("android/print/PrintDocumentInfo", DoNotGenerateAcw = true)]
    public sealed class PrintDocumentInfo : Java.Lang.Object
    {
        PrintDocumentInfo(string name, PrintContentType contentType)
        {
            Name = name;
            ContentType = contentType;
        }

        public string Name { get; }
        public PrintContentType ContentType { get; }

        /// <summary>
        /// Sets only a name and content type; Android's builder also sets a page count.
        /// </summary>
        [Register("android/print/PrintDocumentInfo$Builder", DoNotGenerateAcw = true)]
        public sealed class Builder : Java.Lang.Object
        {
            readonly string name;
            PrintContentType contentType = PrintContentType.Unknown;

            public Builder(string name) { this.name = name; }

            public Builder SetContentType(PrintContentType type)
            {
                contentType = type;
                return this;
            }

            public PrintDocumentInfo Build() => new PrintDocumentInfo(name, contentType);
        }
    }

    [Register("android/print/PrintDocumentAdapter", DoNotGenerateAcw = true)]
    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras);

        public abstract void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback);

        [Register("android/print/PrintDocumentAdapter$LayoutResultCallback", DoNotGenerateAcw = true)]
        public abstract class LayoutResultCallback : Java.Lang.Object
        {
            public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed) { }
            public virtual void OnLayoutCancelled() { }
            public virtual void OnLayoutFailed(string error) { }
        }

        [Register("android/print/PrintDocumentAdapter$WriteResultCallback", DoNotGenerateAcw = true)]
        public abstract class WriteResultCallback : Java.Lang.Object
        {
            public virtual void OnWriteFinished(PageRange[] pages) { }
            public virtual void OnWriteCancelled() { }
            public virtual void OnWriteFailed(string error) { }
        }
    }
}
