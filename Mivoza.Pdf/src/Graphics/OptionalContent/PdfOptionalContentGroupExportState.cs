/*
 * When an optional content group is exported; ExportWhenVisible is 0, the default.
 */
namespace Mivoza.Pdf.Graphics.OptionalContent
{
    public enum PdfOptionalContentGroupExportState
    {
        ExportWhenVisible,
        AlwaysExport,
        NeverExport
    }
}
