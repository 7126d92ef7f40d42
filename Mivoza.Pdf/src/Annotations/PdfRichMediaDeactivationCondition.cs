/*
 * Conditions that deactivate rich media content; ExplicitDeactivation is 0, the default.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum PdfRichMediaDeactivationCondition
    {
        ExplicitDeactivation,
        PageClose,
        PageInvisible
    }
}
