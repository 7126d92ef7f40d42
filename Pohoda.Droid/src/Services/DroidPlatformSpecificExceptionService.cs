using System;
using System.Collections.Generic;
using System.Net.Http;
using Pohoda.Core;
using Pohoda.Core.Services;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Services
{
	/// <summary>
	/// Android's readable messages for the errors its HTTP handler raises: a server that cannot be
	/// reached asks the user to check the internet connection.
	/// </summary>
	[IocRegisterIncludingInterfacesAsSingleton]
	public class DroidPlatformSpecificExceptionService : PlatformSpecificExceptionServiceBase
	{
		protected override IEnumerable<Func<Exception, PlatformSpecificExceptionInfo>> ExceptionInfoResolvers
		{
			get
			{
				yield return exception => exception is HttpRequestException
					? new PlatformSpecificExceptionInfo(SharedStrings.CommunicationWithServerFailedCheckYourInternetConnectionAndTryAgain)
					: null;
			}
		}
	}
}
