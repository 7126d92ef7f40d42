/*
 * Shared flag that code can switch for the length of a using block; disposing the returned handle
 * restores the value seen before the call.
 */
using System;
using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration
{
	[StwDi.Singleton]
	public sealed class UserInteractionSuppressor
	{
		public bool ShouldSuppressUserInteraction { get; private set; }

		public IDisposable SetShouldSuppressUserInteraction(bool suppressUserInteraction = true)
		{
			// Nested uses restore correctly only when disposed in reverse order: after setting
			// true and then false, disposing the inner handle brings back true.
			bool originalValue = ShouldSuppressUserInteraction;
			ShouldSuppressUserInteraction = suppressUserInteraction;
			return new UsingBlockExecutionHandler(
				() =>
				{
					ShouldSuppressUserInteraction = originalValue;
				});
		}

		/// <summary>
		/// This class represents action executed after using block is ended and Dispose is called
		/// </summary>
		private class UsingBlockExecutionHandler : IDisposable
		{
			private readonly Action disposeAction;

			public UsingBlockExecutionHandler(Action disposeAction)
			{
				this.disposeAction = disposeAction;
			}

			public void Dispose()
			{
				disposeAction?.Invoke();
			}
		}
	}
}
