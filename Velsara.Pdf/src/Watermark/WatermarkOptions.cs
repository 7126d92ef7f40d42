namespace Velsara.Pdf.Watermark
{
    /// <summary>
    /// Holds the watermark text; null or blank text disables drawing.
    /// </summary>
    public class WatermarkOptions
    {
        public string Text { get; set; }
    }
}
