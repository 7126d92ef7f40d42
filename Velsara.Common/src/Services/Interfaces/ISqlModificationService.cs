/*
 * Contract for rewriting SQL text so that its reserved keywords are escaped.
 */
namespace Velsara.Common.Services.Interfaces
{
    public interface ISqlModificationService
    {
        string EscapeReservedKeywords(string sql);
    }
}
