/*
 * Common parser for ECR terminal responses: it checks framing and CRC, parses the header, matches
 * it against the request that was sent, then hands the data bytes to the ResponseData a subclass
 * must set beforehand and copies its outcome. Subclasses map the parsed data onto a result in
 * SetResponseToResult. Failures are reported through ResponseMessageForUser and LogMessage.
 */
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Extensions;
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Headers.Ecr;
using Velsara.Terminals.Models.Log;
using Velsara.Terminals.Models.Requests.Ecr;
using Velsara.Terminals.Models.Results;
using Velsara.Terminals.Resources;
using Velsara.Terminals.Utils;
using System;
using System.Collections.Generic;
using EcrData = Velsara.Terminals.Models.Datas.EcrProtocol.Response;

namespace Velsara.Terminals.Models.Responses.Ecr
{
	internal abstract class EcrTerminalResponseBase : EcrTerminalMessageBase, IEcrTerminalResponse
	{
		private const int CzechEncoding = 1250;

		public abstract void SetResponseToResult(TerminalResult terminalResult);

		public EcrData.IResponseData ResponseData { get; set; }

		public bool Success { get; set; }
		public bool IsNeedReversalTransaction { get; set; }
		public string ResponseCode { get; set; }
		public string ResponseMessageForUser { get; set; }
		public List<string> LogMessage { get; set; } = new List<string>();
		public string MessageDataInAscii { get; private set; }
		public CommunicationDirectionEnum CommunicationDirection => CommunicationDirectionEnum.Received;
		public DateTimeOffset? TerminalTimestamp { get; private set; }

		/// <summary>
		/// Returns whether the data part could be parsed, not whether the transaction succeeded: a
		/// declined transaction returns true with Success false.
		/// </summary>
		public bool ParseResponse(byte[] allData, IEcrTerminalRequest request, PaymentTerminalTypeEnum paymentTerminalType)
		{
			// Failure and needing reversal are the defaults, so every early return below reports
			// both; the frame text is captured before any check so rejected frames can still be
			// logged.
			Success = false;
			IsNeedReversalTransaction = true;
			MessageDataInAscii = allData.GetAllMessageDataAsString(paymentTerminalType);

			if (!IsMessageReceivedCorrectly(allData))
			{
				ResponseMessageForUser = Strings.EntireMessageWasNotReceivedFromTerminal;

				return false;
			}

			var headerAsBytes = new byte[HeaderLength];
			Buffer.BlockCopy(allData, 2, headerAsBytes, 0, headerAsBytes.Length);

			var responseMessageHeader = new EcrResponseMessageHeader();
			if (!responseMessageHeader.ParseResponseMessageHeader(headerAsBytes))
			{
				ResponseMessageForUser = Strings.FailedToProcessTerminalHeader;
				LogMessage.AddRange(responseMessageHeader.LogMessage);

				return false;
			}

			// Rejects a response whose header does not correspond to the request it answers.
			if (!request.IsResponseHeaderValidWithRequestHeader(responseMessageHeader))
			{
				ResponseMessageForUser = Strings.ResponseHeaderFromTerminalDoesNotMatchHeaderOfRequestToTerminal;
				LogMessage.AddRange(responseMessageHeader.LogMessage);

				return false;
			}

			var dataAsBytes = new byte[allData.Length - HeaderAndControlBytesLength];
			// The data part starts at the fixed offset 20 and spans the frame less
			// HeaderAndControlBytesLength bytes.
			Buffer.BlockCopy(allData, 20, dataAsBytes, 0, dataAsBytes.Length);

			var parseDataSuccessful = ResponseData.ParseData(dataAsBytes);
			if (!parseDataSuccessful)
			{
				LogMessage.AddRange(ResponseData.LogMessage);
				// The data's own message is preferred; the generic text is used only when it is
				// null or blank.
				ResponseMessageForUser = !ResponseData.ResponseMessageForUser.IsNullOrWhiteSpace()
					? ResponseData.ResponseMessageForUser
					: Strings.ResponseFromTerminalWasNotProcessedCorrectly;
			}
			else if (!ResponseData.IsSuccess)
			{
				LogMessage.AddRange(ResponseData.LogMessage);
				ResponseCode = ResponseData.ResponseCode;
				ResponseMessageForUser = ResponseData.ResponseMessageForUser;
			}
			else
			{
				Success = true;
			}

			// Reached by both the failed-parse and the parsed paths, so once the header checks
			// pass the reversal flag and terminal time come from the data.
			IsNeedReversalTransaction = ResponseData.IsNeedReversalTransaction;
			TerminalTimestamp = ResponseData.TransactionTime;

			return parseDataSuccessful;
		}

		private bool IsMessageReceivedCorrectly(byte[] allData)
		{
			try
			{
				// Checks run in order: minimum length, ETX three bytes from the end, then the two
				// trailing CRC bytes.
				if (allData.Length < HeaderAndControlBytesLength)
				{
					LogMessage.Add("The length of the received data is shorter than the length of the header.");
				}
				else if (allData[allData.Length - 3] != StandardControlBytes.ControlByteEtx)
				{
					LogMessage.Add("Received data does not contain termination ETX 0x03 byte.");
				}
				else
				{
					// The CRC covers index 1 through the ETX: in a 30-byte frame that is indices 1
					// to 27, with the CRC in bytes 28 and 29.
					var dataToComputeCrc = new byte[allData.Length - 3];
					Buffer.BlockCopy(allData, 1, dataToComputeCrc, 0, dataToComputeCrc.Length);

					var crc = ComputeCrcValue(dataToComputeCrc);

					if (crc.FirstByteOfHex == allData[allData.Length - 2] &&
						crc.SecondByteOfHex == allData[allData.Length - 1])
					{
						return true;
					}

					LogMessage.Add(
						$"The calculated CRC '{crc.FirstByteOfHex} {crc.SecondByteOfHex}' does not match the received CRC " +
						$"'{allData[allData.Length - 2]} {allData[allData.Length - 1]}'");
				}
			}
			catch (Exception e)
			{
				// An exception from any of these checks is logged and counts as a bad message.
				LogMessage.Add($"{nameof(IsMessageReceivedCorrectly)}. Failed to check incoming message. " + e.Message);
			}

			return false;
		}
	}
}
