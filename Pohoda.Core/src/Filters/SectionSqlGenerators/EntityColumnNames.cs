/*
 * Defines string constants that name columns used when building filter SQL. They are const, so the
 * compiler copies each value into every caller, and changing one means rebuilding those callers.
 */
namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    /// <summary>
    /// Column names shared by the tables of several agendas (documents, partners, items,
    /// registration numbers), for the filter section generators.
    /// </summary>
    public static class EntityColumnNames
    {
        /// <summary>
        /// Each value matches its constant's name. Renaming a constant must not change its string
        /// unless the stored column is renamed too.
        /// </summary>
        public const string BusinessPartnerGuid = "BusinessPartnerGuid";
        public const string CityNormalized = "CityNormalized";
        public const string CodeNormalized = "CodeNormalized";
        public const string CompanyNameNormalized = "CompanyNameNormalized";
        public const string CompanyNameOrNameNormalized = "CompanyNameOrNameNormalized";
        public const string DocumentNumberNormalized = "DocumentNumberNormalized";
        public const string EanNormalized = "EanNormalized";
        /// <summary>
        /// GeneratorConstants.BusinessPartnerTable.Columns.IC holds the same text, so changing this
        /// value alone would make the two disagree.
        /// </summary>
        public const string IC = "IC";
        public const string Name = "Name";
        public const string NameNormalized = "NameNormalized";
        public const string PLUAsString = "PLUAsString";
        public const string RootWarehouseDivisionGuid = "RootWarehouseDivisionGuid";
        public const string WarehouseDivisionGuid = "WarehouseDivisionGuid";
    }
}
