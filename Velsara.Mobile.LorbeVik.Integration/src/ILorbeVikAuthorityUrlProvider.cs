/*
 * Internal source of the authority URL as a single read-only string.
 */
namespace Velsara.Mobile.LorbeVik.Integration
{
    internal interface ILorbeVikAuthorityUrlProvider
    {
        string Url { get; }
    }
}
