/*
 * Signs in and out against the OIDC provider, one call at a time behind a semaphore, and keeps
 * tokens in the token storage under the cache key. Connect uses the given key or asks the cache
 * key getter for one. With no key or no stored tokens it logs in; tokens valid for five more
 * minutes are returned as they are, and older ones are refreshed. Disconnect calls provider logout
 * with retries and drops the stored tokens. Outcomes go to the events object and come back as
 * CommonOperationResult values rather than exceptions.
 */
using IdentityModel.OidcClient;
using Polly;
using Policy = Polly.Policy;
using Velsara.Common.Util;
using Velsara.DependencyInjection;
using Velsara.Mobile.LorbeVik.Integration.Events;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Velsara.Mobile.LorbeVik.Integration
{
	[StwDi.Singleton]
	internal sealed class LorbeVikConnector : ILorbeVikConnector
	{
		/// <summary>
		/// A single permit means only one Connect or Disconnect runs at a time, so concurrent
		/// callers don't start parallel logins or refreshes.
		/// </summary>
		private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
		private readonly LorbeVikOidcClient oidcClient;
		private readonly ILorbeVikTokenStorage tokenStorage;
		private readonly ILorbeVikConnectorEvents events;
		private readonly ILorbeVikCacheKeyGetter cacheKeyGetter;

		public LorbeVikConnector(LorbeVikOidcClient oidcClient, ILorbeVikTokenStorage tokenStorage, ILorbeVikConnectorEvents events, ILorbeVikCacheKeyGetter cacheKeyGetter)
		{
			this.oidcClient = oidcClient;
			this.tokenStorage = tokenStorage;
			this.events = events;
			this.cacheKeyGetter = cacheKeyGetter;
		}

		public async ValueTask<CommonOperationResult<LorbeVikTokens>> Connect(CancellationToken cancellationToken, string cacheKey = null)
		{
			// The wait happens before try, so cancellation while waiting throws to the caller and
			// never reaches finally, which would release a permit that was never taken.
			await semaphore.WaitAsync(cancellationToken);
			try
			{
				if (string.IsNullOrWhiteSpace(cacheKey))
				{
					cacheKey = await cacheKeyGetter.GetCacheKey(cancellationToken);
				}
				if (string.IsNullOrWhiteSpace(cacheKey))
				{
					//First time login
					return await Login(cancellationToken);
				}

				//Cached account. Check access token validity
				LorbeVikTokens tokens = await tokenStorage.Get(cacheKey);
				if (tokens == null)
				{
					//Recorded cache key but no token. Should not happen.
					//Login again
					return await Login(cancellationToken);
				}

				// Five-minute margin: if the tokens expire at now + 10 min they are returned; if
				// they expire at now + 4 min they are refreshed.
				if (tokens.AccessTokenExpiration >= DateTimeOffset.Now.AddMinutes(5))
				{
					//Token is valid for more than 5 minutes. Return it. 
					return CommonOperationResult.OkWithValue(tokens);
				}
				return await Refresh(cacheKey, tokens, cancellationToken);
			}
			catch (Exception exception)
			{
				// Any exception from the key getter, storage, login or refresh lands here,
				// including cancellation after the permit was taken. It is reported as a global
				// login error and returned, not rethrown.
				await events.OnGlobalLoginError(new LorbeVikGlobalLoginErrorContext(exception, LorbeVikResources.LoginError), cancellationToken);
				return CommonOperationResult.Error<LorbeVikTokens>(LorbeVikResources.LoginError, exception);
			}
			finally
			{
				semaphore.Release();
			}
		}

		/// <summary>
		/// With no key or no stored tokens there is nothing to sign out, and the result is Ok.
		/// </summary>
		public async Task<CommonOperationResult> Disconnect(CancellationToken cancellationToken, string cacheKey = null)
		{
			await semaphore.WaitAsync(cancellationToken);
			try
			{
				if (string.IsNullOrWhiteSpace(cacheKey))
				{
					cacheKey = await cacheKeyGetter.GetCacheKey(cancellationToken);
				}
				if (string.IsNullOrWhiteSpace(cacheKey))
				{
					//No recorded cache key => probably cached account is not defined => user not connected
					//Return ok
					return CommonOperationResult.Ok();
				}

				//cacheKey is recorded => user is connected
				//Load tokens from storage for specified cache key
				LorbeVikTokens tokens = await tokenStorage.Get(cacheKey);
				if (tokens == null)
				{
					//Recorded cache key but no token. Should not happen.
					//Return Ok()
					return CommonOperationResult.Ok();
				}

				//Call server side for logout
				//Retry policy
				LogoutResult logoutResult = await Policy
					.Handle<Exception>()
					.OrResult<LogoutResult>(result => result.IsError)
					.WaitAndRetryAsync(3, retry => TimeSpan.FromMilliseconds(Math.Pow(10, retry)))
					.ExecuteAsync(async token => await oidcClient.LogoutAsync(new LogoutRequest { IdTokenHint = tokens.IdToken }, token), cancellationToken);

				//Remove data from storage
				tokenStorage.Remove(cacheKey);

				// The policy retries a thrown exception or an IsError result three times, after
				// 10, 100 and 1000 ms (10^1 to 10^3). Stored tokens are removed even when the last
				// attempt still returned an error. If the last attempt threw instead, the catch
				// runs before Remove.
				if (logoutResult.IsError)
				{
					//Log error
					await events.OnLogoutFailed(new LorbeVikLogoutErrorContext(logoutResult, LorbeVikResources.LogoutError), cancellationToken);
					return CommonOperationResult.Error(LorbeVikResources.LogoutError);
				}

				await events.OnLogoutSuccess(new LorbeVikLogoutResultContext(logoutResult, LorbeVikResources.LogoutSuccessful), cancellationToken);
				return CommonOperationResult.Ok();
			}
			catch (Exception exception)
			{
				await events.OnGlobalLogoutError(new LorbeVikGlobalLogoutErrorContext(exception, LorbeVikResources.LogoutError), cancellationToken);
				return CommonOperationResult.Error(LorbeVikResources.LogoutError);
			}
			finally
			{
				semaphore.Release();
			}
		}

		/// <summary>
		/// Interactive sign-in through the configured browser. The ui_locales parameter carries the
		/// current UI culture name, e.g. "cs-CZ".
		/// </summary>
		private async Task<CommonOperationResult<LorbeVikTokens>> Login(CancellationToken cancellationToken)
		{
			LoginResult loginResult = await oidcClient.LoginAsync(new LoginRequest
			{
				FrontChannelExtraParameters = new IdentityModel.Client.Parameters(new[] { new KeyValuePair<string, string>("ui_locales", System.Globalization.CultureInfo.CurrentUICulture.Name) })
			}, cancellationToken);

			if (loginResult.IsError)
			{
				await events.OnLoginFailed(new LorbeVikLoginErrorContext(loginResult, LorbeVikResources.LoginError), cancellationToken);
				return CommonOperationResult.Error<LorbeVikTokens>(LorbeVikResources.LoginError, new Exception(loginResult.Error));
			}

			// Needs both sub and email claims in the result; a missing one throws, which Connect
			// reports as a global login error.
			LorbeVikTokens tokens = loginResult.ToTokens();
			await tokenStorage.Set(tokens);

			await events.OnLoginSuccess(new LorbeVikLoginResultContext(loginResult, tokens), cancellationToken);

			return CommonOperationResult.OkWithValue(tokens);
		}

		/// <summary>
		/// Exchanges the stored refresh token for new tokens, with up to four attempts and waits of
		/// 10, 100 and 1000 ms between them.
		/// </summary>
		private async Task<CommonOperationResult<LorbeVikTokens>> Refresh(string cacheKey, LorbeVikTokens tokens, CancellationToken cancellationToken)
		{
			IdentityModel.OidcClient.Results.RefreshTokenResult refreshTokenResult = await Policy
				.Handle<Exception>()
				.OrResult<IdentityModel.OidcClient.Results.RefreshTokenResult>(result => result.IsError)
				.WaitAndRetryAsync(3, retry => TimeSpan.FromMilliseconds(Math.Pow(10, retry)))
				.ExecuteAsync(async token => await oidcClient.RefreshTokenAsync(tokens.RefreshToken, cancellationToken: token), cancellationToken);

			if (refreshTokenResult.IsError)
			{
				// Dropping the tokens means a later Connect with this key finds none and goes to
				// interactive Login.
				tokenStorage.Remove(cacheKey);

				await events.OnRefreshTokenFailed(new LorbeVikRefreshErrorContext(refreshTokenResult, LorbeVikResources.RefreshTokenError), cancellationToken);

				return CommonOperationResult.Error<LorbeVikTokens>(LorbeVikResources.RefreshTokenError, new Exception(refreshTokenResult.Error));
			}

			// Updates the passed object in place, keeping Id and Email, and Set then stores it
			// under the same key.
			LorbeVikTokens refreshedTokens = refreshTokenResult.ToTokens(tokens);
			await tokenStorage.Set(refreshedTokens);

			await events.OnRefreshTokenSuccess(new LorbeVikRefreshTokenContext(refreshTokenResult, refreshedTokens), cancellationToken);

			return CommonOperationResult.OkWithValue(refreshedTokens);
		}
	}
}
