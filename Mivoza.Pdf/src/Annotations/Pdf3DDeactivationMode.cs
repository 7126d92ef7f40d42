/*
 * Conditions that deactivate 3D content; PageClose is 0, the default.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum Pdf3DDeactivationMode
    {
        PageClose,
        PageInvisible,
        ExplicitDeactivation,
    }
}
