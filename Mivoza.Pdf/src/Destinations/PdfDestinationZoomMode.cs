/*
 * Zoom and fit modes of a destination; XYZ is 0, the default.
 */
namespace Mivoza.Pdf.Destinations
{
    public enum PdfDestinationZoomMode
    {
        XYZ,
        Fit,
        FitH,
        FitV,
        FitR,
        FitB,
        FitBH,
        FitBV
    }
}
