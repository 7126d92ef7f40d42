/*
 * Empty abstract base that makes every transfer grid row a DataMemberWithGuid without adding
 * members.
 */
namespace Pohoda.Core.DataTypes.TransferGridRow
{
    using Pohoda.Core.DataModels;

    public abstract class TransferGridRowBase : DataMemberWithGuid
    {
    }
}
