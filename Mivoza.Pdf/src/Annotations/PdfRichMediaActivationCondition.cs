/*
 * Conditions that activate rich media content; ExplicitActivation is 0, the default.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum PdfRichMediaActivationCondition
    {
        ExplicitActivation,
        PageOpen,
        PageVisible,
    }
}
