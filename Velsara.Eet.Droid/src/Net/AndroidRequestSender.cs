/*
 * Plugs AndroidClientHandler into the shared request-sending base as its default HTTP message
 * handler, so requests go through Android's native networking stack.
 */
using System.Net.Http;
using Xamarin.Android.Net;
using Velsara.DependencyInjection;
using Velsara.Eet.Net;

namespace Velsara.Eet.Droid.Net
{
	[StwDi.Transient]
	public class AndroidRequestSender : RequestSenderBase
	{
		protected override HttpMessageHandler CreateDefaultHttpMessageHandler()
		{
			return new AndroidClientHandler();
		}
	}
}
