/*
 * Status checks on PaymentTerminalStatusEnum. Success counts both as sent to the terminal and as
 * blocked by it.
 */
using System.Collections.Generic;
using System.Timers;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums;

namespace Velsara.Terminals.Extensions
{
	public static class PaymentTerminalStatusExtensions
	{
		/// <summary>
		/// An iterator, so its two statuses are produced anew on each enumeration.
		/// </summary>
		private static IEnumerable<PaymentTerminalStatusEnum> PaymentTerminalStatusesSentToTerminal
		{
			get
			{
				yield return PaymentTerminalStatusEnum.Success;
				yield return PaymentTerminalStatusEnum.SuccessByUser;
			}
		}

		public static bool IsSentToTerminal(this PaymentTerminalStatusEnum terminalStatus)
		{
			return terminalStatus.In(PaymentTerminalStatusesSentToTerminal);
		}

		/// <summary>
		/// InProgress and Success report true here, while SuccessByUser does not.
		/// </summary>
		public static bool IsBlockedByTerminal(this PaymentTerminalStatusEnum terminalStatus)
		{
			return terminalStatus.In
			(
				PaymentTerminalStatusEnum.InProgress,
				PaymentTerminalStatusEnum.Success
			);
		}
	}
}
