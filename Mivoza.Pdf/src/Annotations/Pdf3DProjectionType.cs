/*
 * 3D projection kinds; Orthographic is 0 and so is the default.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum Pdf3DProjectionType
    {
        Orthographic,
        Perspective
    }
}
