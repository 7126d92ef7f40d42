/*
 * Callback contract for the outcomes of login, token refresh and logout. Each operation has a
 * success hook and a failure hook, and login and logout also have a global error hook. Every hook
 * is asynchronous, takes a cancellation token and receives a context object that wraps the
 * OidcClient result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
    public interface ILorbeVikConnectorEvents
    {
        /// <summary>
        /// This global hook has its own context type, separate from the login failure context used
        /// by OnLoginFailed.
        /// </summary>
        ValueTask OnGlobalLoginError(LorbeVikGlobalLoginErrorContext context,
                                     CancellationToken cancellationToken);
        ValueTask OnLoginSuccess(LorbeVikLoginResultContext context,
                                CancellationToken cancellationToken);
        ValueTask OnLoginFailed(LorbeVikLoginErrorContext context,
                                CancellationToken cancellationToken);
        ValueTask OnRefreshTokenSuccess(LorbeVikRefreshTokenContext context,
                                        CancellationToken cancellationToken);

        ValueTask OnRefreshTokenFailed(LorbeVikRefreshErrorContext context,
                                       CancellationToken cancellationToken);
        ValueTask OnGlobalLogoutError(LorbeVikGlobalLogoutErrorContext context,
                                      CancellationToken cancellationToken);
        ValueTask OnLogoutSuccess(LorbeVikLogoutResultContext context,
                                  CancellationToken cancellationToken);

        ValueTask OnLogoutFailed(LorbeVikLogoutErrorContext context,
                                CancellationToken cancellationToken);
    }
}
