/*
 * Generic base for this family's TCP clients. It adds nothing except the constraint that the
 * purchase data derive from NormalPurchaseDataBase and have a parameterless constructor.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.Datas.BProtocol.Gpe;
using Velsara.Terminals.Models.Requests.BProtocol.Gpe;
using Velsara.Terminals.Models.Responses.BProtocol;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
	internal abstract class BProtocolTcpKbPaymentTerminalClientBase<TNormalPurchaseDataBase> : BProtocolTcpPaymentTerminalClientBase<TNormalPurchaseDataBase>
		where TNormalPurchaseDataBase : NormalPurchaseDataBase, new() 
	{ }
}
