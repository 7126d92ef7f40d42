/*
 * Internal source of the client identifier as a read-only string.
 */
namespace Velsara.Mobile.LorbeVik.Integration
{
    internal interface ILorbeVikClientIdentifier
    {
        string Identifier { get; }
    }
}
