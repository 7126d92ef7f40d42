/*
 * Error variant of SaleRegistrationResponse, reached through AsError when IsOk is false.
 */
namespace Velsara.Eet.Models
{
  public class SaleRegistrationErrorResponse : SaleRegistrationResponse
  {
    public SaleRegistrationErrorResponseHeader Header { get; set; }
    public SaleRegistrationError Error { get; set; }
  }
}
