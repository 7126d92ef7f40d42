/*
 * Parses a raw B-protocol frame into header, response type and data fields, then derives success,
 * partial approval, the user message and authorization data from those fields. The constructor
 * checks the STX and ETX framing, strips it, parses the 36-byte header, sets the response type
 * from the header message number, and only then parses any bytes past the header as data. Bad
 * framing and unknown message numbers both end in a TerminalException.
 */
using Velsara.Common.Extensions;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Exceptions;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.Headers.BProtocol;
using System.Linq;

namespace Velsara.Terminals.Models.Responses.BProtocol
{
	internal class BProtocolTerminalResponse : ITerminalResponse, ILoggableResponse
	{
		/// <summary>
		/// Approval codes match by prefix, so "00" and "001" both count, while the partial-approval
		/// code must match exactly.
		/// </summary>
		private const string SuccessResponseCode = "00";
		private const string PartialApprovementResponseCode = "010";

		private byte[] RawResponse { get; }
		private byte[] RawHeader { get; }
		private byte[] RawData { get; }

		internal ResponseHeaderBProtocol Header { get; set; }
		internal ResponseData Data { get; private set; }
		internal ResponseTypeEnum Type { get; set; }
		public bool Success { get; set; }
		internal bool IsPartialApprovement { get; private set; }
		internal string ResponseCode { get; set; }

		public string ResponseMessageForUser { get; set; }
		private string RawResponseAsAsciiText { get; }

		public string PaymentAuthorizationData { get; set; }

		/// <summary>
		/// Leaves every member at its default so a caller can fill the response through the
		/// setters.
		/// </summary>
		internal BProtocolTerminalResponse()
		{
		}

		internal BProtocolTerminalResponse(byte[] responseBuffer, PaymentTerminalTypeEnum paymentTerminalType)
		{
			// The length check comes first so an empty buffer fails with this exception rather
			// than an index error on responseBuffer[0].
			if (responseBuffer.Length == 0 || responseBuffer[0] != 0x02 || responseBuffer.Last() != 0x03)
			{
				throw new TerminalException("Invalid response content!");
			}

			RawResponseAsAsciiText = responseBuffer.GetAllMessageDataAsString(paymentTerminalType);
			// Drops the leading STX and trailing ETX: a 50-byte frame gives 48 bytes, of which 36
			// are header and 12 are data.
			RawResponse = responseBuffer.SubArray(1, responseBuffer.Length - 2);
			RawHeader = RawResponse.SubArray(0, 36);
			ParseHeader(RawHeader);
			SetResponseType(Header);

			// A header-only frame leaves Data, ResponseCode and Success at their defaults.
			if (RawResponse.Length > 36)
			{
				RawData = RawResponse.SubArray(36, RawResponse.Length - 36);
				ParseData(RawData);
			}
		}

		public void ForcePartialApprovement(bool newValue)
		{
			IsPartialApprovement = newValue;
		}

		private void ParseHeader(byte[] rawHeader)
		{
			Header = new ResponseHeaderBProtocol(rawHeader);
		}

		private void ParseData(byte[] rawData)
		{
			Data = new ResponseData(rawData);

			var responseCodeField = Data.DataFields.FirstOrDefault(i => i is ResponseCodeField) as ResponseCodeField;

			// Without a response code field, the customer data and server message fields are not
			// read either.
			if (responseCodeField == null)
			{
				return;
			}

			ResponseCode = responseCodeField.ResponseCode;

			if (ResponseCode.StartsWith(SuccessResponseCode))
			{
				Success = true;
			}
			else if (ResponseCode.Equals(PartialApprovementResponseCode))
			{
				Success = true;
				IsPartialApprovement = true;
			}
			else
			{
				Success = false;
			}

			var customerDataField = Data.DataFields.FirstOrDefault(i => i is CustomerDataField) as CustomerDataField;

			// Authorization data is taken only when the customer data field has exactly one
			// subfield.
			if (customerDataField?.Subfields != null)
			{
				if (customerDataField.Subfields.Count == 1)
				{
					PaymentAuthorizationData = customerDataField.Subfields[0].FieldData;
				}
			}

			var serverMessageField = Data.DataFields.FirstOrDefault(i => i is ServerMessageField) as ServerMessageField;

			if (serverMessageField == null)
			{
				return;
			}

			// Codes starting with a minus sign take the Latin-2 text of the server message; other
			// codes take the plain text.
			ResponseMessageForUser = ResponseCode.StartsWith("-") ? serverMessageField.ServerMessageLatin2 : serverMessageField.ServerMessage;
		}

		private void SetResponseType(ResponseHeaderBProtocol header)
		{
			switch (header.MessageNumber)
			{
				case '0':
					Type = ResponseTypeEnum.ActivityConfirmation;
					break;

				case '2':
					Type = ResponseTypeEnum.TransactionResult;
					break;

				default:
					// Thrown during construction, so a frame with any other message number yields
					// no response object.
					throw new TerminalException("Unknown response type!");
			}
		}

		string ILoggableMessage.MessageDataInAscii => RawResponseAsAsciiText;
		Models.Log.CommunicationDirectionEnum ILoggableMessage.CommunicationDirection => Models.Log.CommunicationDirectionEnum.Received;
		/// <summary>
		/// Reads Header, so a header must have been parsed or set first.
		/// </summary>
		System.DateTimeOffset? ILoggableResponse.TerminalTimestamp => Header.TransactionTime;
	}
}
