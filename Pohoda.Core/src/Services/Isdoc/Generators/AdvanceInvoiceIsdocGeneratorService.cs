/*
 * Names ISDOC exports of advance invoices. The shared base generator builds the document and saves
 * the file.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Isdoc.Generators
{
    public class AdvanceInvoiceIsdocGeneratorService : IsdocGeneratorServiceBase<AdvanceInvoice>
    {
        protected override string GetDocumentDescription()
        {
            return SharedStrings.AdvanceInvoiceIsDocName;
        }
    }
}
