namespace Velsara.Common.Droid
{
    /// <summary>
    /// Marks the assembly that holds the common Android views and services for the dependency
    /// registration scan.
    /// </summary>
    public interface IVelsaraCommonDroidAssemblyMarker
    {
    }
}
