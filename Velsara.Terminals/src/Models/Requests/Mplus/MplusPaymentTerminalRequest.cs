/*
 * Builds the Mplus payment request, whose JSON payload holds a fresh transaction id, the total
 * amount and the document number as invoice number.
 */
using Velsara.Terminals.Models.Datas.MplusProtocol.Request;
using System;

namespace Velsara.Terminals.Models.Requests.Mplus
{
	internal class MplusPaymentTerminalRequest : MplusTerminalRequestBase
	{
		private const string UriFunctionNameConst = "payment_v3";

		public override string OperationName => UriFunctionNameConst;

		public override string UriFunctionName => UriFunctionNameConst;

		public int TotalAmount { get; set; }
		public string DocumentNumber { get; set; }

		/// <summary>
		/// A new GUID is made on each call, so every send gets its own id.
		/// </summary>
		protected override object GetDataForRequest() =>
			new MplusPaymentTerminalRequestData
			{
				TransactionId = Guid.NewGuid().ToString(),
				Amount = TotalAmount,
				InvoiceNumber = DocumentNumber
			};
	}
}
