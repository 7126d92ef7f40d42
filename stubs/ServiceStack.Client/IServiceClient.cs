// Stand-in for ServiceStack.Interfaces' IServiceClient (not served): the members the project calls.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceStack
{
    public interface IServiceClient : IDisposable
    {
        /// <summary>Sends the DTO with the verb of its marker interface to the URL of its [Route].</summary>
        Task<TResponse> SendAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default);

        Task SendAsync(IReturnVoid requestDto, CancellationToken token = default);

        /// <summary>The absolute URL the DTO goes to with this verb (query string included for GET and DELETE).</summary>
        string ResolveTypedUrl(string httpMethod, object requestDto);

        /// <summary>Sends request as the JSON body (POST, PUT) to the given URL and reads the reply as TResponse.</summary>
        Task<TResponse> SendAsync<TResponse>(string httpMethod, string absoluteUrl, object request, CancellationToken token = default);

        Task<TResponse> GetAsync<TResponse>(string relativeOrAbsoluteUrl);

        void ClearCookies();
    }
}
