/*
 * Client for a terminal type of this family that sends the GPE purchase request. Unlike its
 * siblings, it takes the variable symbol from the request instead of building it from the
 * response.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models.Datas.BProtocol.Gpe;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol.Gpe;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Models.Responses.BProtocol;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
	internal class BProtocolTcpKbYomaniSmartPayPaymentTerminalClient : BProtocolTcpKbPaymentTerminalClientBase<GpeNormalPurchaseData>
	{
		protected override PaymentTerminalTypeEnum PaymentTerminalType
		{
			get
			{
				return PaymentTerminalTypeEnum.YomaniKbSmartPay;
			}
		}

		protected override NormalPurchaseBProtocolRequest<GpeNormalPurchaseData> GetNormalPurchaseRequest()
		{
			return new GpeNormalPurchaseBProtocolRequest();
		}

		protected override void SetVariableSymbol(PaymentTerminalResult terminalResult, BProtocolResponseContainer responseContainer, IPurchaseBProtocolRequest purchaseRequest, string ercIdentification)
		{
			// A request that is not of the GPE type leaves VariableSymbol as it was. Otherwise the
			// transaction unique identifier carried in the request's invoice field becomes the
			// symbol. The response and identification arguments go unused.
			var normalPurchaseRequest = purchaseRequest as GpeNormalPurchaseBProtocolRequest;

			if (normalPurchaseRequest == null)
			{
				return;
			}

			terminalResult.VariableSymbol = normalPurchaseRequest.RequestData.InvoiceNumber1Field.TransactionUniqueIdentifier;
		}
	}
}
