/*
 * Reports whether a browser is available to open the given URL.
 */
namespace Velsara.Mobile.LorbeVik.Integration
{
    public interface IBrowserChecker
    {
        bool IsBrowserAvailable(string url);
    }
}
