/*
 * Holds two string constants whose values equal their own names.
 */
namespace Velsara.Pdf.Constants
{
	public class BusinessPartnerAddress
	{
		public const string BusinessPartnerDeliveryCountry = "BusinessPartnerDeliveryCountry";
		public const string BusinessPartnerCountry = "BusinessPartnerCountry";
	}
}
