namespace Velsara.DocumentTemplateVariables
{
    /// <summary>
    /// Marks this assembly for the dependency registration scan.
    /// </summary>
    public interface IVelsaraDocumentTemplateVariablesAssemblyMarker
    {
    }
}
