/*
 * Adds register information and a document number to the report layout data, and lets ReportName
 * be set freely.
 */
using Velsara.Common.Models;

namespace Velsara.Pdf.Model
{
    public class ReportBase : ReportLayoutData
    {
        public override string ReportName { get; set; }

        public string RegisterInformation { get; set; }

        public string DocumentNumber { get; set; }
    }
}
