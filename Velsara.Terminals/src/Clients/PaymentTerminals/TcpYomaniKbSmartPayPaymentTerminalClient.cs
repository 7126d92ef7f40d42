/*
 * SmartPay variant of the YomaniKb TCP client. It sends the SmartPay-specific purchase request and
 * takes the variable symbol for the result from that request's invoice-number field rather than
 * from the terminal's reply.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models.Datas.BProtocol.Yomani;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol.YomaniKbSmartPay;
using Velsara.Terminals.Models.Responses.BProtocol;
using Velsara.Terminals.Models.Results;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
    internal class TcpYomaniKbSmartPayPaymentTerminalClient : TcpKbPaymentTerminalClientBase<YomaniKbSmartPayNormalPurchaseData>
    {
        protected override PaymentTerminalTypeEnum PaymentTerminalType => PaymentTerminalTypeEnum.YomaniKbSmartPay;

        protected override NormalPurchaseBProtocolRequest<YomaniKbSmartPayNormalPurchaseData> GetNormalPurchaseRequest()
        {
            return new YomaniKbSmartPayNormalPurchaseBProtocolRequest();
        }

        /// <summary>
        /// The variable symbol is read from the request that was sent, not from the response. For
        /// any other request type, VariableSymbol is left unchanged.
        /// </summary>
        protected override void SetVariableSymbol(PaymentTerminalResult terminalResult, BProtocolResponseContainer responseContainer, IPurchaseBProtocolRequest purchaseRequest,
            string ercIdentification)
        {
            if(purchaseRequest is YomaniKbSmartPayNormalPurchaseBProtocolRequest smartPayPurchaseRequest)
                terminalResult.VariableSymbol = smartPayPurchaseRequest.RequestData.InvoiceNumber1Field.TransactionUniqueIdentifier;
        }
    }
}
