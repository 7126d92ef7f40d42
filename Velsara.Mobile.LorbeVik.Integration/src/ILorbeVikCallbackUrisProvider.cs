/*
 * Supplies, as strings, the callback URL and the URI schemes for sign-in, sign-out and fallback
 * redirects.
 */
namespace Velsara.Mobile.LorbeVik.Integration
{
    public interface ILorbeVikCallbackUrisProvider
    {
        string CallbackUrl { get; }
        string FallbackScheme { get; }
        string SignInCallbackScheme { get; }
        string SignOutCallbackScheme { get; }
    }
}
