/*
 * Outcome parsed from a service reply; ErrorMessage is filled only on failure.
 */
namespace Pohoda.Core.ServiceBox
{
   public class ServiceBoxResult
   {
      public bool Success { get; set; }

      public string ErrorMessage { get; set; }
   }
}
