/*
 * Concrete service for expense cash transactions. It reports them as received documents, limits
 * registration numbers to the Batch type, and takes the document text from the current session's
 * company setting, with a fallback to the shared default text.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Repository.Repositories.Documents;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class
        ExpenseCashTransactionService : CashTransactionServiceBase<ExpenseCashTransaction,
            ExpenseCashTransactionItem, ExpenseCashTransactionItemRepository,
            ExpenseCashTransactionRepository>, ICashTransactionService<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
        public override bool IsReceivedDocument => true;

        public override IEnumerable<RegistrationNumberType> SupportedRegistrationNumberTypes => new[]
            {RegistrationNumberType.Batch};

        public string GetDocumentText()
        {
            // A null, empty or whitespace-only company text counts as unset.
            if (!string.IsNullOrWhiteSpace(App.Session.Company.ExpenseCashTransactionText))
            {
                return App.Session.Company.ExpenseCashTransactionText;
            }
            return SharedStrings.DefaultCashTransactionText;
        }
    }
}
