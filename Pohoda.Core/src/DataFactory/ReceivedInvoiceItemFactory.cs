using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>ReceivedInvoiceItemFactory</c> reprezentuje tovarni tridu vytvarejici instance polozky prijate faktury
    ///</summary>        
    public class ReceivedInvoiceItemFactory : DocumentItemFactory<ReceivedInvoice, ReceivedInvoiceItem>
    {
    }
}
