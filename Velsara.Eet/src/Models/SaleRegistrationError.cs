/*
 * Error for a rejected sale: a typed code, a message and an optional testing flag.
 */
using Velsara.Eet.Constants;

namespace Velsara.Eet.Models
{
  public class SaleRegistrationError
  {
    public ErrorType ErrorCode { get; set; }
    public string ErrorMessage { get; set; }
    public bool? IsTesting { get; set; }
  }
}
