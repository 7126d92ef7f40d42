/*
 * Exposes a stack trace as a string.
 */
namespace Pohoda.Core.Services
{
    public interface IStackTraceProvider
    {
        string StackTrace { get; }
    }
}
