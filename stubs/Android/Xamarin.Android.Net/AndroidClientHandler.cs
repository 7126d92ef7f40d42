// Stand-in for Xamarin.Android.Net.AndroidClientHandler (Mono.Android): the HTTP handler that on a
// device sends through Android's network stack; here .NET's own handler does that work.
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
    }
}
