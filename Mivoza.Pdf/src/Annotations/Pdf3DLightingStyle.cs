/*
 * Lighting schemes for 3D content; Artwork is 0, the default value.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum Pdf3DLightingStyle
    {
        Artwork,
        None,
        White,
        Day,
        Night,
        Hard,
        Primary,
        Blue,
        Red,
        Cube,
        CAD,
        Headlamp
    }
}
