/*
 * Success variant of SaleRegistrationResponse, reached through AsSuccess when IsOk is true.
 */
namespace Velsara.Eet.Models
{
  public class SaleRegistrationSuccessResponse : SaleRegistrationResponse
  {
    public SaleRegistrationSuccessResponseHeader Header { get; set; }
    public SaleRegistrationConfirmation Confirmation { get; set; }
  }
}
