/*
 * Animation styles for 3D content; None is 0, the default value.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum Pdf3DAnimationStyle
    {
        None,
        Linear,
        Oscillating,
    }
}
