/*
 * Client for one terminal type of this family. It sends the plain NormalPurchaseBProtocolRequest
 * with NormalPurchaseData and inherits everything else, including the variable symbol built from
 * the response.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol.Gpe;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
	internal class BProtocolTcpKbYomaniPaymentTerminalClient : BProtocolTcpKbPaymentTerminalClientBase<NormalPurchaseData>
	{
		protected override PaymentTerminalTypeEnum PaymentTerminalType
		{
			get
			{
				return PaymentTerminalTypeEnum.YomaniKb;
			}
		}

		protected override NormalPurchaseBProtocolRequest<NormalPurchaseData> GetNormalPurchaseRequest()
		{
			return new NormalPurchaseBProtocolRequest<NormalPurchaseData>();
		}
	}
}
