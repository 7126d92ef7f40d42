/*
 * Accepts a URL from which an implementation updates the authority.
 */
namespace Velsara.Mobile.LorbeVik.Integration
{
    public interface ILorbeVikAuthorityUpdater
    {
        void UpdateByUrl(string url);
    }
}
