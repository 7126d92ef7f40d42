namespace Velsara.Mobile.LorbeVik.Integration
{
    /// <summary>
    /// Marks this assembly for the dependency registration scan.
    /// </summary>
    public interface IVelsaraMobileLorbeVikIntegrationAssemblyMarker
    {
    }
}
