/*
 * Builds the ISDOC payment details for a document by testing which optional interfaces its type
 * implements, and each matching interface fills its own group of fields. A document that
 * implements none of them yields an empty DetailsType.
 */
using System.Linq;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Velsara.Isdoc.DataModels;

namespace Pohoda.Core.Services.Isdoc
{
    public partial class DocumentIsdocServiceBase<TDocument, TDocumentItem>
    {
        /// <summary>
        /// Payment details from what the document supports: its due date, its symbols and the
        /// company bank account it is paid to.
        /// </summary>
        private DetailsType GetDetailsType(TDocument document)
        {
            var details = new DetailsType();

            if (document is IDateDueSupport dateDueDocument)
            {
                // Date drops the time of day, so a due time of 15:30 becomes midnight of the same
                // day. The Specified flag is what marks the due date as set.
                details.PaymentDueDate = dateDueDocument.DateDue.Date;
                details.PaymentDueDateSpecified = true;
            }

            if (document is IDocumentSymbols documentSymbols)
            {
                details.VariableSymbol = documentSymbols.SymVar;
                details.ConstantSymbol = documentSymbols.SymConst;
                details.SpecificSymbol = documentSymbols.SymSpec;
            }

            if (document is IBankAccountSupport bankAccountDocument && bankAccountDocument.BankAccountGuid != null)
            {
                // The account is looked up by Guid in the session's list, and the first match is
                // used. With no match, every bank field stays unset while the due date and symbols
                // remain.
                BankAccount bankAccount = App.Session.BankAccounts.FirstOrDefault(x => x.Guid == bankAccountDocument.BankAccountGuid);
                if (bankAccount != null)
                {
                    details.ID = bankAccount.AccountNo;
                    details.BankCode = bankAccount.BankCode;
                    details.Name = bankAccount.BankName;
                    details.IBAN = bankAccount.IBAN;
                    details.BIC = bankAccount.SWIFT;
                }
            }

            return details;
        }
    }
}
