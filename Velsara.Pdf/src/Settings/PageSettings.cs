/*
 * Fixed page width and height that bound the watermark tiling grid.
 */
namespace Velsara.Pdf.Settings
{
    public class PageSettings
    {
        public const double Width = 594.72;
        public const double Height = 841.68;
    }
}
