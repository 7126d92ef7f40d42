/*
 * Fixes the info type of OperationResult to string, so the info holds a message.
 */
namespace Velsara.Common.Util
{
    public class StringInfoOperationResult<TValue> : OperationResult<TValue, string>
    {
    }
}
