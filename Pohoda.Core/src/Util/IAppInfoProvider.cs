/*
 * Declares a single accessor that returns the application's AppInfo.
 */
namespace Pohoda.Core.Util
{
    public interface IAppInfoProvider
    {
        AppInfo GetAppInfo();
    }
}
