/*
 * Plain settable state for one PDF report: the typed data, a PrintSet generator, the generated
 * file path, the title, an operation result and the printing culture, all without defaults.
 */
using Velsara.Pdf.PDF;
using Velsara.Common.Util;
using Velsara.Pdf;
using Pohoda.Core.Interfaces.Print.Pdf;
using System.Globalization;
using MvvmCross;

namespace Pohoda.Core.Print.Pdf.ReportInfos
{
    public abstract class PdfReportBase<TData> : IPdfReport<TData>
    {
        public TData Data { get; set; }

        public PrintSet PdfGenerator { get; set; }

        public string GeneratedPdfPath { get; set; }

        public string ReportTitle { get; set; }

        public CommonOperationResult Result { get; set; }

        public CultureInfo PdfPrintingCultureInfo { get; set; }
    }
}
