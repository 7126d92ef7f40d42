/*
 * Ways to choose the scale of an orthographic 3D projection; Width is 0.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum Pdf3DProjectionOrthoScaleStrategy
    {
        Width,
        Height,
        Min,
        Max,
        Absolute
    }
}
