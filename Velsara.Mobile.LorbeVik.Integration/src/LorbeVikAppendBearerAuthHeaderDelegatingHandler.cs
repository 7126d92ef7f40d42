/*
 * Message handler that asks the connector for current tokens before each outgoing request and puts
 * the access token into a Bearer Authorization header. If there is no stored cache key, or Connect
 * returns an error, the request goes to the inner handler as it is, so anonymous calls still work.
 */
using Velsara.DependencyInjection;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Velsara.Mobile.LorbeVik.Integration
{
	/// <summary>
	/// Implementation of a delegating handler that may be used
	/// for attaching "Bearer" authentication header to a certain HttpClient.
	/// </summary>
	[StwDi.Transient]
	public sealed class LorbeVikAppendBearerAuthHeaderDelegatingHandler : DelegatingHandler
	{
		private readonly ILorbeVikConnector connector;
		private readonly ILorbeVikCacheKeyGetter cacheKeyGetter;

		/// <summary>
		/// Without an explicit inner handler, requests end in a new HttpClientHandler.
		/// </summary>
		public LorbeVikAppendBearerAuthHeaderDelegatingHandler(ILorbeVikConnector connector, ILorbeVikCacheKeyGetter cacheKeyGetter)
			: this(new HttpClientHandler(), connector, cacheKeyGetter)
		{
		}

		public LorbeVikAppendBearerAuthHeaderDelegatingHandler(HttpMessageHandler innerHandler, ILorbeVikConnector connector, ILorbeVikCacheKeyGetter cacheKeyGetter)
			: base(innerHandler)
		{
			this.connector = connector;
			this.cacheKeyGetter = cacheKeyGetter;
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			string cacheKey = await cacheKeyGetter.GetCacheKey(cancellationToken);
			if (string.IsNullOrWhiteSpace(cacheKey))
			{
				//User is not connected. Send request as is
				return await base.SendAsync(request, cancellationToken);
			}

			// Passing the key lets Connect skip its own lookup. Connect returns the stored tokens,
			// refreshes tokens that expire within five minutes, or starts interactive Login when
			// storage holds nothing for the key.
			Common.Util.CommonOperationResult<LorbeVikTokens> tokensResult = await connector.Connect(cancellationToken, cacheKey);
			if (!tokensResult.IsOk)
			{
				//User is not connected. Send request as is
				return await base.SendAsync(request, cancellationToken);
			}

			if (request.Headers.Authorization?.Parameter == tokensResult.Value.AccessToken)
			{
				return await base.SendAsync(request, cancellationToken);
			}
			// Any existing Authorization header is replaced, whatever its scheme.
			request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tokensResult.Value.AccessToken);
			return await base.SendAsync(request, cancellationToken);
		}
	}
}
