/*
 * Groups three symbol strings, SymVar, SymConst and SymSpec, on a document.
 */
#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IDocumentSymbols
    {
        string SymVar { get; set; }

        string SymConst { get; set; }

        string SymSpec { get; set; }
    }
}
