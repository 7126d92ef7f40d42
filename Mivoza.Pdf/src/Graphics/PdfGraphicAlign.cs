/*
 * Alignment positions along one axis; Near is 0, the default.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfGraphicAlign
    {
        Near,
        Center,
        Far

    }
}
