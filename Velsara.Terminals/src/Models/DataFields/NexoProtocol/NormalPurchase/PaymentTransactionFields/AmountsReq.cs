/*
 * JSON amounts block for a purchase. The currency is fixed to "CZK", and the requested amount is
 * copied once, at construction, as a plain decimal, not as minor units.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Interfaces;

namespace Velsara.Terminals.Models.DataFields.NexoProtocol.NormalPurchase.PaymentTransactionFields
{
	public class AmountsReq
	{
		public const string CurrencyCzk = "CZK";

		[JsonProperty]
		public string Currency { get; set; }

		[JsonProperty]
		public decimal RequestedAmount { get; set; }

		public AmountsReq(IPurchaseTerminalData data)
		{
			Currency = CurrencyCzk;
			RequestedAmount = data.TotalAmount;
		}
	}
}
