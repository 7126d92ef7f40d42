/*
 * Contract for the shared HTTP client that sends ServiceStack request DTOs typed by IReturn or
 * IReturnVoid, with an optional cancellation token. The Initialize methods supply the context for
 * requests: a custom API URL, the current user and the current company. The company context shows
 * up as CurrentCompanyGuid, and two timestamps are read back from the latest response.
 * ClearCookies and IDisposable cover session and resource cleanup.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Services.Settings.Models;
using ServiceStack;

namespace Pohoda.Core.Api.Core.Clients
{
    public interface ICommonApiClient : IDisposable
    {
        IServiceClient HttpClient { get; }

        Guid? CurrentCompanyGuid { get; }

        DateTimeOffset? ServerTimeFromLastResponse { get; }

        DateTimeOffset? UserCompanyRightsModifiedDateFromLastResponse { get; }

        string CustomApiUrl { get; }

        void Initialize(string customApiUrl);

        void InitializeForUser(CurrentUserInfo userInfo);

        void InitializeForCompany(CurrentCompanyInfo companyInfo);

        Task<TResponse> SendRequestAsync<TResponse>(IReturn<TResponse> requestDto, CancellationToken token = default);

        Task SendRequestAsync(IReturnVoid requestDto, CancellationToken token = default);

        /// <summary>
        /// Unlike SendRequestAsync, the PUT variant takes the payload separately from the request
        /// DTO that carries the route, typed the same as the response.
        /// </summary>
        Task<TResponse> SendPutRequestAsync<TResponse>(IReturn<TResponse> requestDto, TResponse requestData, CancellationToken token = default);

        void ClearCookies();
    }
}
