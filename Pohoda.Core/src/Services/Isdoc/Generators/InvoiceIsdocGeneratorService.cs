/*
 * Names ISDOC exports of issued invoices. The shared base generator builds the document and saves
 * the file.
 */
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Services.Isdoc.Generators
{
    public class InvoiceIsdocGeneratorService : IsdocGeneratorServiceBase<IssuedInvoice>
    {
        protected override string GetDocumentDescription()
        {
            return SharedStrings.InvoiceIsDocName;
        }
    }
}
