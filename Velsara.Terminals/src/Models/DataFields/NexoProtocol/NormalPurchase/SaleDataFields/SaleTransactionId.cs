/*
 * Generates, on first read, a 32-digit hex id without hyphens and a local timestamp in
 * yyyy-MM-ddTHH:mm:ss form without an offset; both then stay fixed.
 */
using System;
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.DataFields.NexoProtocol.NormalPurchase.SaleDataFields
{
	public class SaleTransactionId
	{
		private string transactionId;

		[JsonProperty("TransactionID")]
		public string TransactionId => transactionId ?? (transactionId = Guid.NewGuid().ToString("N"));

		private string timeStamp;

		[JsonProperty]
		public string TimeStamp => timeStamp ?? (timeStamp = DateTimeOffset.Now.ToString("s"));
	}
}
