/*
 * The project's own ICloneable, distinct from System.ICloneable; it only reports whether an
 * instance may be cloned.
 */
namespace Pohoda.Core.DataModels
{
    public interface ICloneable
    {
        bool IsCloneable { get; }
    }
}
