/*
 * Adapts Microsoft.Extensions.Logging to IAppCenterErrorLogger and forwards only Error and
 * Critical entries. An entry that carries an exception sends that exception. Otherwise the
 * formatted message is sent, unless it is empty.
 */
using Microsoft.Extensions.Logging;
using System;
using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration.Logging
{
	[StwDi.Singleton]
	internal sealed partial class AppCenterLogger : ILogger
	{
		private readonly IAppCenterErrorLogger logger;

		public AppCenterLogger(IAppCenterErrorLogger logger)
		{
			this.logger = logger;
		}

		public IDisposable BeginScope<TState>(TState state) => new NullScope();

		/// <summary>
		/// Only errors reach the error logger.
		/// </summary>
		public bool IsEnabled(LogLevel logLevel) => logLevel == LogLevel.Error || logLevel == LogLevel.Critical;

		public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
		{
			if (!IsEnabled(logLevel))
			{
				return;
			}

			if (exception != null)
			{
				logger.Log(exception);
				return;
			}

			// The exception is always null here, because the branch above has already returned for
			// an exception.
			string message = formatter.Invoke(state, exception);
			if (!string.IsNullOrEmpty(message))
			{
				logger.Log(message);
			}
		}
	}
}
