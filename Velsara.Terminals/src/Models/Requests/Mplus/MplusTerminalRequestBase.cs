/*
 * Shared base for Mplus requests that turns the subclass payload into the text sent to the
 * terminal and keeps the payload for logging. GetDataForSend returns the function name alone when
 * there is no payload, otherwise the name, "?data=" and the payload JSON.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Log;
using System.Collections.Generic;

namespace Velsara.Terminals.Models.Requests.Mplus
{
	internal abstract class MplusTerminalRequestBase : IMplusTerminalRequest
	{
		public abstract string OperationName { get; }

		public abstract string UriFunctionName { get; }

		public string TransactionId { get; set; }

		public List<string> LogMessage { get; set; } = new List<string>();

		protected abstract object GetDataForRequest();

		public string GetDataForSend()
		{
			var dataForRequest = GetDataForRequest();
			// Without a payload RequestMessageData stays unset, so the log text shows only the
			// operation name.
			if (dataForRequest == null)
			{
				return UriFunctionName;
			}

			var dataAsJson = JsonConvert.SerializeObject(dataForRequest);
			RequestMessageData = dataAsJson;
			return UriFunctionName + "?data=" + dataAsJson;
		}

		protected string RequestMessageData { get; set; }

		/// <summary>
		/// Newlines become spaces so the logged payload stays on one line; before GetDataForSend
		/// has run the data part is empty.
		/// </summary>
		public string MessageDataInAscii => $" OperationName:{OperationName} | {RequestMessageData?.Replace("\n", " ") ?? string.Empty}";
		public CommunicationDirectionEnum CommunicationDirection => CommunicationDirectionEnum.Sent;
	}
}
