/*
 * Keeps offered registers that have no currency and are not cancelled on or before validityDate's
 * day. A register cancelled that day is dropped, and one cancelled the next day is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Extensions
{
	public static class CashRegisterExtensions
	{
		public static IEnumerable<CashRegister> FilterValidWithNoCurrency(this IEnumerable<CashRegister> cashRegisters, DateTime validityDate)
		{
			return cashRegisters
				.Where(x => x.IsOffered
				&& (x.CancelationDate == null || x.CancelationDate.Value.Date > validityDate)
				&& x.CurrencyGuid == null
			);
		}
	}
}
