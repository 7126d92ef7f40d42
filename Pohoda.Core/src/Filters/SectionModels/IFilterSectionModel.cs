namespace Pohoda.Core.Filters.SectionModels
{
    /// <summary>
    /// Rozhraní pro sekci ve filtru
    /// </summary>
    public interface IFilterSectionModel
    {
        /// <summary>
        /// Test, jestli je sekce filtru ve stavu výchozího stavu
        /// </summary>
        bool IsDefault();

        /// <summary>
        /// Test, jestli je sekce tsavu ve filtru prázdná
        /// </summary>
        bool IsEmpty();
    }
}
