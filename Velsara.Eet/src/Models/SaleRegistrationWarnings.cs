/*
 * Warning list whose only constructor adds every item of a given sequence, in order.
 */
using System.Collections.Generic;

namespace Velsara.Eet.Models
{
  public class SaleRegistrationWarnings : List<SaleRegistrationWarning>
  {
    public SaleRegistrationWarnings(IEnumerable<SaleRegistrationWarning> collection)
    {
      AddRange(collection);
    }
  }
}
