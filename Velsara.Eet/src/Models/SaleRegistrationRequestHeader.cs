/*
 * Message header: id, sending time, a first-sending flag and an optional verification-mode flag.
 */
using System;

namespace Velsara.Eet.Models
{
  public class SaleRegistrationRequestHeader
  {
    public Guid MessageId { get; set; }
    public DateTimeOffset SendingDate { get; set; }
    public bool IsFirstSending { get; set; }
    public bool? IsVerificationSendingMode { get; set; }
  }
}
