/*
 * Builds the Nexo payment body from purchase data. During serialization each property getter
 * produces its part, and the proprietary tags derive a variable symbol from the document number.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.DataFields.NexoProtocol.NormalPurchase;
using Velsara.Terminals.Models.Requests.Nexo;
using Velsara.Terminals.VariableSymbol;

namespace Velsara.Terminals.Models.Datas.NexoProtocol
{
    internal class NexoPaymentRequest : INexoRequest
    {
        private SaleData saleData;

        /// <summary>
        /// Created on first read and reused afterwards, so changes made to it persist. The other
        /// parts are built anew on every read.
        /// </summary>
        [JsonProperty]
        public SaleData SaleData => saleData ?? (saleData = new SaleData());

        [JsonProperty]
        public PaymentTransaction PaymentTransaction => new PaymentTransaction(Data);

        [JsonProperty]
        public PaymentData PaymentData => new PaymentData();

        [JsonProperty]
        public ProprietaryTags ProprietaryTags => new ProprietaryTags(Data);

        /// <summary>
        /// Private and unattributed, so it feeds the parts but is not serialized itself.
        /// </summary>
        private IPurchaseTerminalData Data { get; }

        internal NexoPaymentRequest(IPurchaseTerminalData data)
        {
            Data = data;
        }
    }

    internal class ProprietaryTags
    {
        [JsonProperty]
        public string VariableSymbol { get; set; }


        /// <summary>
        /// Reads DocumentNumber, so purchaseTerminalData must be non-null. NexoPaymentRequest
        /// creates a new instance on each read, so a VariableSymbol set afterwards is not kept.
        /// </summary>
        public ProprietaryTags(IPurchaseTerminalData purchaseTerminalData)
        {
            VariableSymbol = new NexoVariableSymbolService().CreateVariableSymbol(new VariableSymbolFromDocumentNumberData { DocumentNumber = purchaseTerminalData.DocumentNumber });
        }

    }
}
