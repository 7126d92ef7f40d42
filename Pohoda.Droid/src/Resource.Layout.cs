// The layouts that the given code named by number keep that number here; build/resource_designer.py makes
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
			// DroidCameraScanner.CreateWithCustomOverlay
			public const int camera_scanner_overlay = 2131427361;
			// DocumentTemplateBusinessPartnerListChildFragment, DocumentTemplateItemListChildFragment
			public const int fragment_document_template_business_partner_list_child = 2131427489;
			public const int fragment_document_template_item_list_child = 2131427492;
			// AdvanceInvoiceTaxDocumentListFragment.FragmentId
			public const int fragment_document_list = 2131427473;
			// SalesOverviewFilterSectionViewFactory: its spinners' item and drop-down item templates
			public const int filter_spinner_item = 2131427562;
			public const int filter_spinner_dropdown_item = 2131427578;
			// BusinessPartnerDeliveryAddressListChildFragment, BusinessPartnerDocumentListChildFragment
			public const int fragment_business_partner_delivery_address_list_child = 2131427474;
			public const int fragment_business_partner_document_list_child = 2131427476;
			// HardwareFragment.FragmentId
			public const int fragment_hardware = 2131427496;
			// DocumentAddressDetailChildFragment.LayoutId
			public const int fragment_documentaddress_detail_child = 2131427487;
		}
	}
}
