/*
 * A Guid-identified entity with a settable flag telling whether it has been loaded whole.
 */
namespace Pohoda.Core.DataModels
{
    public interface IEntity : IGuidSupport
    {
        bool IsWholeEntityLoaded { get; set; }
    }
}
