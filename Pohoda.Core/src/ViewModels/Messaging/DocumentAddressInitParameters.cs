/*
 * Navigation parameters for a document address screen: the common parent-item parameters plus the
 * address, the business partner and flags that choose what to show.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.ViewModels.Messaging
{
	public class DocumentAddressInitParameters : NavigationParentItemDetail
	{
		public bool IsDeliveryAddressTabVisible { get; set; }
		public DocumentAddress DocumentAddress { get; set; }
		public BusinessPartner BusinessPartner { get; set; }
		public bool ShowSupplier { get; set; }
		public bool ShowCustomer { get; set; }
		public bool IsOpenedFromBusinessPartnerList { get; set; }
	}
}
