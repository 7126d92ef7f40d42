/*
 * Payload for OnGlobalLoginError when Connect catches an exception; it adds nothing to the base
 * pair of exception and message.
 */
using System;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
	public sealed class LorbeVikGlobalLoginErrorContext : LorbeVikGlobalErrorBase
	{
		public LorbeVikGlobalLoginErrorContext(Exception exception, string errorMessage)
			: base(exception, errorMessage)
		{
		}
	}
}
