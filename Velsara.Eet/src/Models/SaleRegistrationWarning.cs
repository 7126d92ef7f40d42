/*
 * One response warning: a typed code and its message.
 */
using Velsara.Eet.Constants;

namespace Velsara.Eet.Models
{
  public class SaleRegistrationWarning
  {
    public WarningType WarningCode { get; set; }
    public string WarningMessage { get; set; }
  }
}
