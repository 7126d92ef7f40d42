/*
 * Interprets the GSA reply to a transaction-status request, turning the HTTP status and JSON body
 * into Success, a transaction status and a user message.
 */
using Newtonsoft.Json;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums.Gsa;
using Velsara.Terminals.Models.Datas.GsaProtocol.Response;
using Velsara.Terminals.Resources;
using System;
using System.Net;

namespace Velsara.Terminals.Models.Responses.Gsa
{
	internal class GsaTransactionStatusTerminalResponse : GsaTerminalResponseBase
	{
		public GsaTransactionStatusEnum GsaTransactionStatus { get; set; }

		public override void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName)
		{
			try
			{
				SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, requestApiFunctionName);

				// Parsed before the status checks, so an unreadable body throws into the catch
				// even for a 404.
				var gsaTransactionResultTerminalResponseData = JsonConvert.DeserializeObject<GsaTransactionStatusTerminalResponseData>(responseAsText);

				// A 404 is checked first and yields UnknownTransactionId, whatever the body holds.
				if (httpStatusCode.In(HttpStatusCode.NotFound))
				{
					Success = false;
					ResponseMessageForUser = Strings.NoTransactionFoundToCheckStatusPaymentHasNotBeenMade;
					LogMessage.Add(
						$"{nameof(GsaTransactionStatusTerminalResponse)}.{nameof(ProcessesResponse)}() : " +
						$"{nameof(httpStatusCode)}={httpStatusCode}, {nameof(responseAsText)}={responseAsText}");
					GsaTransactionStatus = GsaTransactionStatusEnum.UnknownTransactionId;
				}
				else if (httpStatusCode.NotIn(HttpStatusCode.OK, HttpStatusCode.Accepted))
				{
					// Any status other than 200 or 202 fails; the error body is read for the
					// message only when the JSON gave no data.
					Success = false;
					ResponseMessageForUser =
						gsaTransactionResultTerminalResponseData == null
							? TryGetGsaErrorMessageTerminalResponseData(responseAsText)
							: Strings.FailedToGetPaymentStatusInformationOnTheTerminalPaymentHasNotBeenMade;
					LogMessage.Add(
						$"{nameof(GsaTransactionStatusTerminalResponse)}.{nameof(ProcessesResponse)}() : " +
						$"{nameof(httpStatusCode)}={httpStatusCode}, {nameof(responseAsText)}={responseAsText}");
				}
				else
				{
					// A 200 or 202 succeeds even with an empty body, in which case the status is
					// Unknown.
					GsaTransactionStatus = gsaTransactionResultTerminalResponseData?.GsaTransactionStatus ?? GsaTransactionStatusEnum.Unknown;
					Success = true;
				}
			}
			catch (Exception e)
			{
				LogMessage.Add(
					$"{nameof(GsaTransactionStatusTerminalResponse)}.{nameof(ProcessesResponse)}() exception : " + e.Message);
				ResponseMessageForUser = Strings.FailedToGetPaymentStatusInformationOnTheTerminalPaymentHasNotBeenMade;
			}
		}
	}
}
