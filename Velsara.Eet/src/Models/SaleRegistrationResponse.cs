/*
 * Common base of the success and error responses. IsOk says which one an instance is, and
 * AsSuccess and AsError downcast only after checking it.
 */
namespace Velsara.Eet.Models
{
  public class SaleRegistrationResponse
  {
    public bool IsOk { get; set; }
    public SaleRegistrationWarnings Warnings { get; set; }
    public string ResponseXml { get; set; }

    /// <summary>
    /// Throws a plain Exception when IsOk is false. An object with IsOk true that is not a
    /// SaleRegistrationSuccessResponse fails the cast with InvalidCastException.
    /// </summary>
    public SaleRegistrationSuccessResponse AsSuccess()
    {
      if (!IsOk)
      {
        throw new System.Exception("Error response");
      }

      return (SaleRegistrationSuccessResponse)this;
    }

    public SaleRegistrationErrorResponse AsError()
    {
      if (IsOk)
      {
        throw new System.Exception("Success response");
      }

      return (SaleRegistrationErrorResponse)this;
    }
  }
}
