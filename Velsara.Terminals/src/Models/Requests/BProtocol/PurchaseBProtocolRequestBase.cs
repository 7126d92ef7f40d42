using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Responses.BProtocol;
using System.Linq;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    /// <summary>
    /// Purchase base: the data is built from the purchase input, and a terminal response is checked
    /// against this request.
    /// </summary>
    internal abstract class PurchaseBProtocolRequestBase<TData> : BProtocolDataRequestBase<TData>, IPurchaseBProtocolRequest
        where TData : PurchaseDataBase, new()
    {
        public Interfaces.IPurchaseTerminalData PurchaseTerminalData { get; private set; }

        /// <summary>
        /// Both values must be set before RequestData or MessageData is first read, because the
        /// data is initialized lazily from PurchaseTerminalData.
        /// </summary>
        public void Initialize(TransactionHeaderSettings transactionHeaderSettings, Interfaces.IPurchaseTerminalData purchaseTerminalData)
        {
            Initialize(transactionHeaderSettings);
            PurchaseTerminalData = purchaseTerminalData;
        }

        protected override void InitializeRequestData(TData purchaseData)
        {
            purchaseData.Initialize(PurchaseTerminalData);
        }

        /// <summary>
        /// Compared with the request's TotalAmount; above it, a differing response amount is
        /// treated as a partial approval.
        /// </summary>
        private readonly int maxValueForFullPayment = 20000000;

        /// <summary>
        /// Ověří jestli zaslaná odpověď ze strany terminálu odpovídá aktuálně zaslanému requestu (v některých případeech může přijít předchozí response). 
        /// </summary>
        /// <param name="response"></param>
        /// <param name="transactionType"></param>
        /// <returns>Vrací informaci o validitě odpovědi.. + nastavuje příznak v response = Requestu isPartialResponse pokud je v rámci requestu nastaveno že platba je akceptrovana s jinou výší částku.. </returns>
        public bool MatchWithResponse(BProtocolTerminalResponse response, TransactionTypeEnum transactionType)
        {
            // Responses without a type or amount field never match, which rejects stale or foreign
            // replies.
            TransactionTypeField transactionTypeField = response.Data.DataFields.FirstOrDefault(i => i is TransactionTypeField) as TransactionTypeField;

            if (transactionTypeField == null)
            {
                return false;
            }

            if (transactionTypeField.TransactionType != transactionType)
            {
                return false;
            }

            Amount1Field amount1FieldResponse = response.Data.DataFields.FirstOrDefault(i => i is Amount1Field) as Amount1Field;

            if (amount1FieldResponse == null)
            {
                return false;
            }
            // When the response is not marked partial, the amounts differ and the requested amount
            // is above the limit, the response is forced to partial approval so it is accepted.
            if (!response.IsPartialApprovement && RequestData.Amount1Field != null && amount1FieldResponse.TotalAmount != RequestData.Amount1Field.TotalAmount
                && RequestData.Amount1Field.TotalAmount > maxValueForFullPayment)
            // Moneta for Payments greater than 200 CZK rejects payments with partial approval even though the payment went through at source.
            // System may display the payment as declined even it is approved and reserved funds are debited from cardholder's account. 
            // Affects MasterCard Maestro and Visa Electron cards.See AIDs for payment schemes.
            {
                response.ForcePartialApprovement(true);
            }

            // Runs after the forcing above, so only differing amounts at or below the limit fail.
            // A request without Amount1Field skips the amount check.
            if (!response.IsPartialApprovement && RequestData.Amount1Field != null && amount1FieldResponse.TotalAmount != RequestData.Amount1Field.TotalAmount)
            {
                return false;
            }

            return true;
        }

        //do této property máme vše vloženo;
        Datas.BProtocol.RequestData IPurchaseBProtocolRequest.RequestData => RequestData;
    }
}
