/*
 * Names six kinds of application URL, from login to account.
 */
namespace Pohoda.Core.Providers.Enums
{
    public enum AppUrlTypeEnum
    {
        Login,
        Registration,
        Settings,
        Help,
        News,
        Account
    }
}
