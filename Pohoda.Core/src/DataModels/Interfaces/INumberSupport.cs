/*
 * Exposes an entity's number as a string rather than a numeric type.
 */
namespace Pohoda.Core.DataModels.Interfaces
{
    public interface INumberSupport
    {
        string Number { get; set; }
    }
}
