/*
 * Review states of a text annotation; NoState is 0 while None is 7.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum PdfTextAnnotationState
    {
        NoState,
        Marked,
        Unmarked,
        Accepted,
        Rejected,
        Cancelled,
        Completed,
        None
    }
}
