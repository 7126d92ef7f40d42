namespace Velsara.Print.Droid
{
    /// <summary>
    /// Marks this assembly for the dependency registration scan.
    /// </summary>
    public interface IVelsaraPrintDroidAssemblyMarker
    {
    }
}
