namespace Velsara.eKasa
{
    /// <summary>
    /// Marks this assembly for the dependency registration scan.
    /// </summary>
    public interface IVelsaraEkasaAssemblyMarker
    {
    }
}
