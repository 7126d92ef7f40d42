/*
 * Header of a rejected message. All of its fields are nullable, so any of them may be absent.
 */
namespace Velsara.Eet.Models
{
  public class SaleRegistrationErrorResponseHeader
  {
    public System.Guid? MessageId { get; set; }
    public string TaxPayerSecurityCode { get; set; }
    public System.DateTimeOffset? MessageRejectionDate { get; set; }
  }
}
