using Pohoda.Core.Util;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Non-generic base shared by every entity service, so callers can switch entity-changed
    /// messages on without knowing the entity type.
    /// </summary>
    public interface IEntityService
    {
        /// <summary>
        /// Metoda, která vrací handler pro blok using, během něhož
        /// je zapnuto vyvolávání zprávy o změně entity
        /// </summary>
        UsingBlockExecutionHandler DoWithEntityChangedMessageRaisingEnabled();
    }
}
