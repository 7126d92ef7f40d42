/*
 * Parses a one-byte ECR status reply into a terminal state. The byte is read as ASCII text and
 * compared in turn against the description of each known state, and the first match sets
 * EcrTerminalState and IsSuccess.
 */
using System;
using System.Text;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums.Ecr;

namespace Velsara.Terminals.Models.Datas.EcrProtocol.Response
{
	internal class StatusInformationResponseData : ResponseDataBase
	{
		public EcrTerminalStateEnum EcrTerminalState { get; set; }
		/// <summary>
		/// ParseData does not set this, so it keeps whatever value was last assigned to it.
		/// </summary>
		public override DateTimeOffset? TransactionTime { get; set; }

		public override bool ParseData(byte[] data)
		{
			// An empty or longer reply fails without touching the state or IsSuccess.
			if (data.Length != 1) return false;

			string dataString = Encoding.ASCII.GetString(data, 0, 1);

			if (EcrTerminalStateEnum.Idle.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.Idle;
			}
			else if (EcrTerminalStateEnum.WaitingForCard.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.WaitingForCard;
			}
			else if (EcrTerminalStateEnum.WaitingForPin.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.WaitingForPin;
			}
			else if (EcrTerminalStateEnum.WaitingForBankTransaction.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.WaitingForBankTransaction;
			}
			else if (EcrTerminalStateEnum.CvmProcessing.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.CvmProcessing;
			}
			else if (EcrTerminalStateEnum.KeyInput.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.KeyInput;
			}
			else if (EcrTerminalStateEnum.Running.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.Running;
			}
			else if (EcrTerminalStateEnum.Menu.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.Menu;
			}
			else if (EcrTerminalStateEnum.AfterReadCard.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.AfterReadCard;
			}
			else if (EcrTerminalStateEnum.CardInserted.GetDescription() == dataString)
			{
				EcrTerminalState = EcrTerminalStateEnum.CardInserted;
			}
			else
			{
				// An unrecognised byte also fails and leaves EcrTerminalState and IsSuccess
				// unchanged, so a reused instance can still show an earlier result.
				return false;
			}

			IsSuccess = true;
			return true;
		}
	}
}
