/*
 * Template events are numbered from 1, so zero matches no member.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum DocumentTemplateEventType
    {
        Created = 1,
        CreatedOnMobileDevice,
        Modified,
        Invoiced
    }
}
