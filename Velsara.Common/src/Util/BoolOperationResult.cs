/*
 * Names an OperationResult whose Value is a bool and leaves the info type open for subclasses such
 * as BoolWithMessageOperationResult.
 */
namespace Velsara.Common.Util
{
    public class BoolOperationResult<TInfo> : OperationResult<bool, TInfo>
    {
    }
}
