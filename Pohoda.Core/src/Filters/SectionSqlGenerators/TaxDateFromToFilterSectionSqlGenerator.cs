using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
	/// <summary>
	/// Reuses the shared date-range filtering, applied to the document's DateTax property.
	/// </summary>
	public class TaxDateFromToFilterSectionSqlGenerator : DateFromToFilterSectionSqlGeneratorBase<TaxDateFromToFilterSectionModel>
	{
		protected override string DatePropertyName => nameof(Pohoda.Core.DataModels.Documents.IDateTaxSupport.DateTax);
	}
}
