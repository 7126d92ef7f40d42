/*
 * JSON sale data whose transaction id object is created on first read and then reused, so repeated
 * serializations of one instance carry the same id and timestamp.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Models.DataFields.NexoProtocol.NormalPurchase.SaleDataFields;

namespace Velsara.Terminals.Models.DataFields.NexoProtocol.NormalPurchase
{
	public class SaleData
	{
		private SaleTransactionId saleTransactionId;
		[JsonProperty("SaleTransactionID")]
		public SaleTransactionId SaleTransactionId => saleTransactionId ?? (saleTransactionId = new SaleTransactionId());
	}
}
