/*
 * JSON payment transaction that wraps purchase data. Each read of AmountsReq builds a new object
 * from the current data, so serialization reflects the values at that moment.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.DataFields.NexoProtocol.NormalPurchase.PaymentTransactionFields;

namespace Velsara.Terminals.Models.DataFields.NexoProtocol.NormalPurchase
{
	public class PaymentTransaction
	{
		private readonly IPurchaseTerminalData data;

		public PaymentTransaction(IPurchaseTerminalData data)
		{
			this.data = data;
		}

		[JsonProperty]
		public AmountsReq AmountsReq => new AmountsReq(data);
	}
}
