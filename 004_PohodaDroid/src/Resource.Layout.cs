// The layouts that the code names by number keep that number here; build/resource_designer.py makes
// the other Resource.Layout constants from Resources/layout.
namespace Pohoda.Droid
{
	public partial class Resource
	{
		public partial class Layout
		{
			// CashTransactionFilterSummarySectionViewFactory.SectionViewId
			public const int partial_filter_section_cash_transaction_document_filter_summary = 2131427437;
			// BusinessPartnerDocumentListDocumentTypeFilterSectionViewFactory: the rows of its FilterAdapter
			public const int item_filter_checkbox = 2131427555;
		}
	}
}
