/*
 * Builds the Mplus reversal request, which names the earlier transaction to cancel by its id.
 */
using Velsara.Terminals.Models.Datas.MplusProtocol.Request;
using System;

namespace Velsara.Terminals.Models.Requests.Mplus
{
	internal class MplusReversalByIdTerminalRequest : MplusTerminalRequestBase
	{
		private const string UriFunctionNameConst = "reversal_v3";

		public override string OperationName => UriFunctionNameConst;

		public override string UriFunctionName => UriFunctionNameConst;

		public string TransactionIdToCancel { get; set; }

		/// <summary>
		/// Two ids go out: a new GUID identifying this reversal and the id of the transaction being
		/// canceled.
		/// </summary>
		protected override object GetDataForRequest() =>
			new MplusReversalByIdTerminalRequestData
			{
				TransactionId = Guid.NewGuid().ToString(),
				TransactionIdToCancel = TransactionIdToCancel
			};
	}
}
