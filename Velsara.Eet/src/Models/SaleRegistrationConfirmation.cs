/*
 * Confirmation of an accepted sale: the fiscal identification code and an optional testing flag.
 */
namespace Velsara.Eet.Models
{
  public class SaleRegistrationConfirmation
  {
    public string FiscalIdentificationCode { get; set; }
    public bool? IsTesting { get; set; }
  }
}
