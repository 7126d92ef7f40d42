namespace Velsara.Mobile.LorbeVik.Integration.Droid
{
    /// <summary>
    /// Marks this assembly for the dependency registration scan.
    /// </summary>
    public interface IVelsaraMobileLorbeVikIntegrationDroidAssemblyMarker
    {
    }
}
