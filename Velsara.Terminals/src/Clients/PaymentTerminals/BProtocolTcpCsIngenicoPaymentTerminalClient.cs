/*
 * TCP client for one terminal type that sends the GPE purchase request and pads its register
 * identification from the right with spaces. Its final-response read keeps receiving messages and
 * classifies each by the CRC text in its header. Activity messages are skipped until some other
 * kind arrives. A missing response ends the wait with an empty container.
 */
using Velsara.Common.Extensions;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models.Datas.BProtocol.Gpe;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Headers.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol;
using Velsara.Terminals.Models.Requests.BProtocol.Gpe;
using Velsara.Terminals.Models.Responses.BProtocol;
using System;
using System.Threading.Tasks;

namespace Velsara.Terminals.Clients.PaymentTerminals
{
	internal class BProtocolTcpCsIngenicoPaymentTerminalClient : BProtocolTcpPaymentTerminalClientBase<GpeNormalPurchaseData>
	{
		/// <summary>
		/// Header CRC values that mark the two non-result message kinds. Any other CRC is treated
		/// as a transaction result.
		/// </summary>
		private const string ConfirmationMessageCrc = "A5A5";
		private const string ActivityMessageCrc = "0000";

		private const char CsErcIdentificationAdditionalCharacter = ' ';

		protected override PaymentTerminalTypeEnum PaymentTerminalType
		{
			get
			{
				return PaymentTerminalTypeEnum.IngenicoCsGpe;
			}
		}

		protected override TransactionHeaderSettings TransactionHeaderSettings
		{
			get
			{
				// Starts from the base settings and changes two options on the returned object
				// before handing it back.
				var transactionHeaderSettings = base.TransactionHeaderSettings;
				transactionHeaderSettings.CanUseCharacterCompletionFromRight = true;
				transactionHeaderSettings.ErcIdentificationAdditionalCharacter = CsErcIdentificationAdditionalCharacter;

				return transactionHeaderSettings;
			}
		}

		protected override NormalPurchaseBProtocolRequest<GpeNormalPurchaseData> GetNormalPurchaseRequest()
		{
			return new GpeNormalPurchaseBProtocolRequest();
		}

		protected override async Task<BProtocolResponseContainer> GetFinalResponse()
		{
			BProtocolResponseContainer responseContainer;

			do
			{
				// Each read may wait up to TimeoutForReadResultOfPayment, so the total wait grows
				// with every activity message received.
				responseContainer = await this.TerminalNetworkClient.ReceiveResponse(TimeoutForReadResultOfPayment).ConfigureAwait(false);

				if (responseContainer?.Response == null)
				{
					// A missing response stops the loop and returns a new empty container instead
					// of null.
					return new BProtocolResponseContainer();
				}

				// The type is written back onto the response so that both the loop condition and
				// later callers can read it. An activity confirmation ends the loop just as a
				// result does.
				responseContainer.Response.Type = this.GetResponseType(responseContainer);
			}
			while (responseContainer.Response.Type.In(ResponseTypeEnum.ActivityMessage));

			return responseContainer;
		}

		private ResponseTypeEnum GetResponseType(BProtocolResponseContainer responseContainer)
		{
			switch (responseContainer.Response.Header.Crc)
			{
				case ConfirmationMessageCrc:
					return ResponseTypeEnum.ActivityConfirmation;

				case ActivityMessageCrc:
					return ResponseTypeEnum.ActivityMessage;

				default:
					return ResponseTypeEnum.TransactionResult;
			}
		}
	}
}
