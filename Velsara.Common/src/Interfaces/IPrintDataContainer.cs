namespace Velsara.Common.Interfaces
{
    /// <summary>
    /// Marks the data that a print manager prints.
    /// </summary>
    public interface IPrintDataContainer
    {
    }
}
