/*
 * Issued offers get a print model type but no receipt printing: CreatePrintManager throws, so
 * PrintDocument fails before the printer is set up.
 */
using System;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Print.Managers;
using Velsara.Print.Models.Documents;

namespace Pohoda.Core.Print.ReceiptPrintServices
{
    public class IssuedOfferReceiptPrintService : DocumentReceiptPrintService<IssuedOffer,IssuedOfferItem,PrintableIssuedOffer>
    {

        protected override IPrintManager<PrintableIssuedOffer> CreatePrintManager(IssuedOffer issuedOffer)
        {
            throw new Exception(SharedStrings.ParagonPrintingIsNotSupportedForIssuedOffer);
        }
    }
}
