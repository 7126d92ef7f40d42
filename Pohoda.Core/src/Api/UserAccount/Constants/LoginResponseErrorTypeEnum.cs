/*
 * Login outcomes beyond plain success. None is the first value, 0, so a default field reads as no
 * error.
 */
namespace Pohoda.Core.Api.UserAccount.Constants
{
    public enum LoginResponseErrorTypeEnum
    {
        None,
        TwoFactorAuthenticationRequired,
        UserEmailNotVerified,
        NotSupportedAppVersion
    }
}
