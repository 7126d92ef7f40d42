/*
 * How the near and far clipping planes of a 3D projection are set.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum Pdf3DProjectionClippingStyle
    {
        ExplicitNearFar,
        AutomaticNearFar
    }
}
