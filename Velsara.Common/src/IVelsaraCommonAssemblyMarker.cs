namespace Velsara.Common
{
    /// <summary>
    /// Marks this assembly for the scan that registers its services by their StwDi attributes.
    /// </summary>
    public interface IVelsaraCommonAssemblyMarker
    {
    }
}
