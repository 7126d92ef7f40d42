/*
 * Generates a PDF for a report of any type, asynchronously.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Print.Pdf.GeneratorServices
{
    public interface IPdfReportGeneratorService<TReport>
    {
        Task GeneratePdfReport(TReport report);
    }
}
