/*
 * A document's items and rounding amount, on top of inherited sale totals.
 */
using System.Collections.Generic;

namespace Velsara.Eet.Models.Interfaces
{
    public interface IAlredorEetDocument : IEetSaleAmounts
    {
        IEnumerable<IAlredorEetDocumentItem> Items { get; }

        decimal RoundingAmount { get; }
    }
}
