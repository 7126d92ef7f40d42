/*
 * Gives every category the same injected AppCenterLogger, so all loggers write to one error sink.
 * Adding a provider throws, and Dispose releases nothing.
 */
using Microsoft.Extensions.Logging;
using System;
using Velsara.DependencyInjection;

namespace Velsara.Mobile.LorbeVik.Integration.Logging
{
	[StwDi.Singleton]
	internal sealed class AppCenterLoggerFactory : ILoggerFactory
	{
		private readonly AppCenterLogger logger;

		public AppCenterLoggerFactory(AppCenterLogger logger)
		{
			this.logger = logger;
		}

		public ILogger CreateLogger(string categoryName) => logger;

		public void AddProvider(ILoggerProvider provider) => throw new NotSupportedException();

		public void Dispose()
		{
		}
	}
}
