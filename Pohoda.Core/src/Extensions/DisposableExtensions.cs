/*
 * Replaces a null IDisposable with one shared instance whose Dispose does nothing, so the result
 * is never null and can be disposed any number of times.
 */
using System;

namespace Pohoda.Core.Extensions
{
	public static class DisposableExtensions
	{
		public static IDisposable EmptyIfNull(this IDisposable disposable)
		{
			return disposable ?? EmptyDisposableInstance;
		}

		private static readonly EmptyDisposable EmptyDisposableInstance = new EmptyDisposable();

		private class EmptyDisposable : IDisposable
		{
			public void Dispose()
			{
				/* Intentionally empty */
			}
		}
	}
}
