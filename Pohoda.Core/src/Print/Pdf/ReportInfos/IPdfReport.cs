/*
 * Report description for PDF output: typed data, the generator object, output path, title and the
 * culture used while printing.
 */
using Velsara.Pdf.PDF;
using System.Globalization;

namespace Pohoda.Core.Print.Pdf.ReportInfos
{
    public interface IPdfReport<TData>
    {
        TData Data { get; set; }

        PrintSet PdfGenerator { get; set; }

        string GeneratedPdfPath { get; set; }

        string ReportTitle { get; set; }
        CultureInfo PdfPrintingCultureInfo { get; set; }
    }
}
