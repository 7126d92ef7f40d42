/*
 * A read-only flag telling whether an entity may be deleted.
 */
namespace Pohoda.Core.DataModels
{
    public interface IDeletable
    {
        bool IsDeletable { get; }
    }
}
