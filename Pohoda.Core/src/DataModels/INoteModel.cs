/*
 * Two free-text note fields, one internal and one general.
 */
namespace Pohoda.Core.DataModels
{
    public interface INoteModel
    {
        string InternalNote { get; set; }

        string Note { get; set; }
    }
}
