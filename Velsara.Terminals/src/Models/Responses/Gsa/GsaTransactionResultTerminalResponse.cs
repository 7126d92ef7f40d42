/*
 * Interprets the GSA reply to a transaction-result request: the JSON body is deserialized and the
 * HTTP status, response code and amount become Success, partial-approval data, reversal flags and
 * a user message. ProcessesResponse first records the raw text through the base, then picks one of
 * three outcomes: failure, partial approval, or a check of the code against the approved list.
 * CheckStandardResponseCode only turns a few known decline codes into user messages.
 */
using Newtonsoft.Json;
using Velsara.Common.Extensions;
using Velsara.Terminals.Models.Datas.GsaProtocol.Response;
using Velsara.Terminals.Resources;
using System;
using System.Linq;
using System.Net;

namespace Velsara.Terminals.Models.Responses.Gsa
{
	internal class GsaTransactionResultTerminalResponse : GsaTerminalResponseBase
	{
		/// <summary>
		/// Also in the approved list, but ProcessesResponse handles it in its own branch before
		/// that list is consulted.
		/// </summary>
		private const string ResponseCodeForApprovedForPartialAmount = "ApprovedForPartialAmount";

		private const string ResponseCodePaymentCanceledByUser = "EMV_USER_CANCEL";
		private const string ResponseCodePinEntryCanceled = "CANCELLED";
		private const string ResponseCodeWrongPinEntered = "ICC_CMD_ERR";
		private const string ResponseCodePleaseUseAnotherCard = "CLSS_TRY_ANOTHER_CARD";
		private const string ResponseCodeAuthorizationServerRefusedPayment = "DeclinedGeneral";
		private const string ResponseCodeNoCardTimeout = "NoCardTimeout";
		/// <summary>
		/// Codes counted as approved; the lookup is an exact, case-sensitive match.
		/// </summary>
		private static readonly string[] ResponseCodeWithStateOfApproved = new[]
		{
			"OK",
			"ApprovedBalancesAvailable",
			"ApprovedNoBalancesAvailable",
			"ApprovedCountryClubStatus",
			"Approved",
			"ApprovedPendingIdentification",
			"ApprovedBlind",
			"ApprovedBlind",
			"ApprovedAdministrativeTransaction",
			"ApprovedNegativeCardFileHitOK",
			"ApprovedCommercialStatus",
			ResponseCodeForApprovedForPartialAmount,
			"MailDelivered",
			"MailStored",
			"MailOrDownloadMessageHasBeenReceivedInItsEntiret",
			"MailOrDownloadMessageReceivedSuccessfullyAndNoMoreData",
			"POSCaptureCapture",
			"POSCaptureAuthorizationRequestCryptogramCapture",
			"POSCaptureCardVerificationResultsCapture",
			"POSCaptureTerminalVerificationResultsCapture",
			"ApprovedAdministrativeRequestInWindow",
			"ApprovedAdministrativeRequestOutOfWindow",
			"ApprovedAdministrativeRequestAnytime",
			"ChargebackCustomerFileUpdated",
			"MONEMV_CLS_KERNEL_STATUS_OK",
			"MONEMV_CLS_KERNEL_STATUS_OFFLINE_APPROVED"
		};

		public GsaTransactionResultTerminalResponseData GsaTransactionResultTerminalResponseData { get; private set; }

		public bool IsReversed { get; private set; }

		public bool Reversal { get; private set; }

		public bool IsPartialApprovement { get; private set; }
		public decimal PartialApprovementAmount { get; private set; }

		public override void ProcessesResponse(HttpStatusCode httpStatusCode, string responseAsText, string requestApiFunctionName)
		{
			try
			{
				SetProcessesResponseResult(responseAsText, DateTimeOffset.Now, requestApiFunctionName);

				// Deserialized before the status check, so malformed JSON throws into the catch
				// even when the status is an error.
				GsaTransactionResultTerminalResponseData = JsonConvert.DeserializeObject<GsaTransactionResultTerminalResponseData>(responseAsText);

				// A null result, as from an empty body, means no usable data: the message then
				// comes from reading the text as a GSA error instead of the generic failure text.
				if (httpStatusCode.NotIn(HttpStatusCode.OK) || GsaTransactionResultTerminalResponseData == null)
				{
					Success = false;
					ResponseMessageForUser =
						GsaTransactionResultTerminalResponseData == null
							? TryGetGsaErrorMessageTerminalResponseData(responseAsText)
							: Strings.FailedToGetResultOfPaymentOnTheTerminalPaymentHasNotBeenMade;
					LogMessage.Add(
						$"{nameof(GsaTransactionResultTerminalResponse)}.{nameof(ProcessesResponse)}() : " +
						$"{nameof(httpStatusCode)}={httpStatusCode}, {nameof(responseAsText)}={responseAsText}");
				}
				else if (GsaTransactionResultTerminalResponseData.ResponseCode == ResponseCodeForApprovedForPartialAmount)
				{
					Success = true;

					IsPartialApprovement = true;
					// Amount is in hundredths: 1250 gives 12.50. Reversal flags are not copied on
					// this path.
					PartialApprovementAmount = GsaTransactionResultTerminalResponseData.Amount / 100M;
				}
				else
				{
					IsReversed = GsaTransactionResultTerminalResponseData.IsReversed;
					Reversal = GsaTransactionResultTerminalResponseData.Reversal;
					// A code missing from the list, null included, leaves Success false.
					Success = ResponseCodeWithStateOfApproved.Contains(GsaTransactionResultTerminalResponseData.ResponseCode);
					// Runs for approved codes as well; none of them is in the switch, so their
					// message is left untouched.
					CheckStandardResponseCode(GsaTransactionResultTerminalResponseData.ResponseCode);
				}
			}
			catch (Exception e)
			{
				LogMessage.Add($"{nameof(GsaTransactionResultTerminalResponse)}.{nameof(ProcessesResponse)}() exception : " + e.Message);
				// Success is not touched here, so it keeps the value it held before the exception.
				ResponseMessageForUser = Strings.FailedToGetResultOfPaymentOnTheTerminalPaymentHasNotBeenMade;
			}
		}

		private void CheckStandardResponseCode(string responseCode)
		{
			switch (responseCode)
			{
				case ResponseCodePaymentCanceledByUser:
					ResponseMessageForUser = GsaErrors.ResponseCodePaymentCanceledByUser;
					return;
				case ResponseCodePinEntryCanceled:
					ResponseMessageForUser = GsaErrors.ResponseCodePinEntryCanceled;
					return;
				case ResponseCodeWrongPinEntered:
					ResponseMessageForUser = GsaErrors.ResponseCodeWrongPinEntered;
					return;
				case ResponseCodePleaseUseAnotherCard:
					ResponseMessageForUser = GsaErrors.ResponseCodePleaseUseAnotherCard;
					return;
				case ResponseCodeAuthorizationServerRefusedPayment:
					ResponseMessageForUser = GsaErrors.ResponseCodeAuthorizationServerRefusedPayment;
					return;
				case ResponseCodeNoCardTimeout:
					ResponseMessageForUser = GsaErrors.ResponseCodeNoCardTimeout;
					return;
				// Unknown codes keep the existing message.
				default:
					return;
			}
		}
	}
}
