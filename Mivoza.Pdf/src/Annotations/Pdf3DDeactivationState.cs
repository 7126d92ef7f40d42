/*
 * States that 3D content can be left in after deactivation; Uninstantiated is 0.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum Pdf3DDeactivationState
    {
        Uninstantiated,
        Instantiated,
        Live
    }
}
