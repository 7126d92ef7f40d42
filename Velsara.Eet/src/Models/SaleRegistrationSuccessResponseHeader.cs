/*
 * Header of an accepted message. Unlike the error header, its fields are non-nullable.
 */
using System;

namespace Velsara.Eet.Models
{
  public class SaleRegistrationSuccessResponseHeader
  {
    public Guid MessageId { get; set; }
    public string TaxPayerSecurityCode { get; set; }
    public DateTimeOffset MessageAcceptanceDate { get; set; }
  }
}
