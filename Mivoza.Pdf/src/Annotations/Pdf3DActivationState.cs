/*
 * Activation states for 3D annotation content: Instantiated is 0 and Live is 1.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum Pdf3DActivationState
    {
        Instantiated,
        Live
    }
}
