/*
 * Adds a Value of type TResult to CommonOperationResult; instances come from that class's static
 * factories.
 */
namespace Velsara.Common.Util
{
    public class CommonOperationResult<TResult> : CommonOperationResult
    {
        public TResult Value { get; set; }
    }
}
