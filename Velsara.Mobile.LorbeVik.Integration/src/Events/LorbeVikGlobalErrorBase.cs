/*
 * Immutable base for global error event payloads that pairs a caught exception with a user-facing
 * message, both set once at construction.
 */
using System;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
	public abstract class LorbeVikGlobalErrorBase
	{
		public string ErrorMessage { get; }

		public Exception Exception { get; }

		protected LorbeVikGlobalErrorBase(Exception exception, string errorMessage)
		{
			ErrorMessage = errorMessage;
			Exception = exception;
		}
	}
}
