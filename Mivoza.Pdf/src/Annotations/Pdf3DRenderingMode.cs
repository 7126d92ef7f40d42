/*
 * Rendering modes for 3D annotation content, covering solid, transparent, bounding-box, wireframe,
 * vertex and illustration styles; Solid is 0, the default.
 */
namespace Mivoza.Pdf.Annotations
{
    public enum Pdf3DRenderingMode
    {
        Solid,
        SolidWireframe,
        Transparent,
        TransparentWireframe,
        BoundingBox,
        TransparentBoundingBox,
        TransparentBoundingBoxOutline,
        Wireframe,
        ShadedWireframe,
        HiddenWireframe,
        Vertices,
        ShadedVertices,
        Illustration,
        SolidOutline,
        ShadedIllustration
    }
}
