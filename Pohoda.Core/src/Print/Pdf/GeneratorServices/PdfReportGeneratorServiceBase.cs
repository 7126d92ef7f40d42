/*
 * Drives the generation of one PDF report. It builds the parameters, lets the subclass create the
 * print set, validates it, writes it to the shared document directory and then sets the title. The
 * report object carries every result back to the caller: the generator, the validation result, the
 * file path and the title. The service itself keeps no per-report fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Services.Files;
using Pohoda.Core.Util;
using Velsara.Common.Exceptions;
using Velsara.Common.Util;
using Velsara.Pdf.PDF;

namespace Pohoda.Core.Print.Pdf.GeneratorServices
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class PdfReportGeneratorServiceBase<TReport, TData> : IPdfReportGeneratorService<TReport>
        where TReport : ReportInfos.PdfReportBase<TData>
    {
        protected abstract Task<PrintSet> CreatePdfGenerator(PdfGeneratorParams<TData> report);
        protected IFileService FileService => Mvx.IoCProvider.Resolve<IFileService>();

        public async Task GeneratePdfReport(TReport report)
        {
            // When validation fails the method returns early and leaves GeneratedPdfPath and
            // ReportTitle unset, so report.Result tells whether a file exists.
            PdfGeneratorParams<TData> parameters = await CreatePdfGeneratorParams(report);
            report.PdfGenerator = await CreatePdfGenerator(parameters);
            report.Result = await Validate(report.PdfGenerator);
            if (!report.Result.IsOk)
            {
                return;
            }

            report.GeneratedPdfPath = SavePdfToFile(report.PdfGenerator);
            FillReportTitle(report);
        }

        protected virtual void FillReportTitle(TReport report)
        {
        }

        /// <summary>
        /// The default parameters carry only the report data. Document subclasses replace this with
        /// a full gathering.
        /// </summary>
        protected virtual Task<PdfGeneratorParams<TData>> CreatePdfGeneratorParams(TReport report)
        {
            return Task.FromResult(new PdfGeneratorParams<TData> {Data = report.Data});
        }

        protected virtual async Task<CommonOperationResult> Validate(PrintSet printSet)
        {
            // An uninitialised print set throws here instead of returning an Error result.
            if (!printSet.IsPrintSetInited)
            {
                throw new Exception("Print set for PDF is not correctly initialized.");
            }

            return CommonOperationResult.Ok();
        }

        protected string SavePdfToFile(PrintSet pdfGenerator)
        {
            string exportDir = GetExportedDocumentDirPath();
            // This runs before the file is created, so existing top-level files are deleted and
            // only the PDF being written remains in the export directory.
            PrepareExportDirectory(exportDir);
            // The file name is the generator's name plus .pdf. FileMode.Create overwrites any file
            // with the same name.
            string filePath = Path.Combine(exportDir, pdfGenerator.GetFileName() + ".pdf");
            using (Stream stream = new FileStream(filePath, FileMode.Create))
            {
                if (pdfGenerator.TrySaveAsFile(stream))
                {
                    return filePath;
                }

                // A false from TrySaveAsFile becomes an AppException. The using block still
                // disposes the stream.
                throw new AppException("CannotSafePdfToFile", SharedStrings.UnableToSavePDF);
            }
        }

        private string GetExportedDocumentDirPath()
        {
            return FileService.GetDocumentShareDirPath();
        }

        private void PrepareExportDirectory(string exportDir)
        {
            if (!Directory.Exists(exportDir))
            {
                Directory.CreateDirectory(exportDir);
                return;
            }

            // ToList takes a snapshot of the names before any deletion. EnumerateFiles is not
            // recursive, so subdirectories and their files are left in place.
            var files = Directory.EnumerateFiles(exportDir).ToList();
            foreach (string fileName in files)
            {
                File.Delete(fileName);
            }
        }
    }
}
