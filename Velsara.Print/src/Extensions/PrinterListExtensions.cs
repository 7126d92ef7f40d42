/*
 * Numbers printers that share a full name so duplicates can be told apart. Every OrderNumber is
 * first cleared, then each group of two or more printers with the same FullName is numbered 1, 2,
 * 3 in list order, while printers with a unique name keep null.
 */
using System.Linq;
using Velsara.Print.Models;

// ReSharper disable once CheckNamespace
namespace Velsara.Print.Extensions
{
    public static class PrinterListExtensions
    {
        public static void FillPrinterOrders(this System.Collections.Generic.IEnumerable<PrinterInfo> printerInfos)
        {
            // The source is enumerated once here, and the reset and numbering both work on this
            // list.
            var printerList = printerInfos.ToList();

            //reset orders
            printerList.ForEach(p => p.OrderNumber = null);

            var groupedByFullName = printerList.GroupBy(p => p.FullName);

            foreach (var printerGroup in groupedByFullName)
            {
                // Example: names A, A, B give the first A 1, the second A 2, and B stays null.
                if (printerGroup.Count() != 1)
                {
                    var order = 1;
                    foreach (var item in printerGroup)
                    {
                        item.OrderNumber = order;
                        order++;
                    }

                }
            }
        }

    }
}
