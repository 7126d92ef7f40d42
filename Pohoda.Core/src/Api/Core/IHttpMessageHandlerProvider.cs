/*
 * Creates HttpMessageHandler instances for the HTTP stack through two separate factory methods.
 */
using System.Net.Http;

namespace Pohoda.Core.Api.Core
{
    public interface IHttpMessageHandlerProvider
    {
        HttpMessageHandler CreateLorbeVikHttpMessageHandler();

        HttpMessageHandler CreateHttpMessageHandler();
    }
}
