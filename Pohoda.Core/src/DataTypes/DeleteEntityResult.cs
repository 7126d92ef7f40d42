/*
 * Operation result that tells whether an entity was deleted; both factories set IsOk to true, so a
 * delete that did not happen still counts as a completed operation.
 */
using Velsara.Common.Util;

namespace Pohoda.Core.DataTypes
{
    public class DeleteEntityResult : CommonOperationResult
    {
        public static DeleteEntityResult WasDeleted() => new DeleteEntityResult {IsOk = true, WasEntityDeleted = true};

        public static DeleteEntityResult WasNotDeleted() => new DeleteEntityResult {IsOk = true, WasEntityDeleted = false};

        public bool WasEntityDeleted { get; set; }
    }
}
