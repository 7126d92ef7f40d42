/*
 * Gives the base request sender Android's native HTTP handler, so requests go through the platform
 * network stack.
 */
using Velsara.Eet.Net;
using Xamarin.Android.Net;
using System.Net.Http;

namespace Velsara.Eet.Droid.Net
{
    public class AndroidRequestSender : RequestSenderBase
    {
        protected override HttpMessageHandler CreateDefaultHttpMessageHandler()
        {
            return new AndroidClientHandler();
        }
    }
}
