namespace Velsara.Isdoc
{
    /// <summary>
    /// Marks the assembly holding the ISDOC services for the scan that registers services by their
    /// StwDi attributes.
    /// </summary>
    public interface IVelsaraIsdocAssemblyMarker
    {
    }
}
