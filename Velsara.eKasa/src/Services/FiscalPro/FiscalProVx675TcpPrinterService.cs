using System;
using System.Collections.Generic;
using System.Linq;
using Velsara.eKasa.Exceptions;
using Velsara.eKasa.PrintCommands.FiscalPro.Infos;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Resources;

namespace Velsara.eKasa.Services.FiscalPro
{
    /// <summary>
    /// Service for printers of type FiscalProVx675 available via TCP/IP.
    /// </summary>
    class FiscalProVx675TcpPrinterService : FiscalProTcpPrinterServiceBase
    {
        /// <summary>
        /// Sets payment types that printer can support.
        /// </summary>
        /// <param name="frinfo"></param>
        /// <exception cref="EkasaException"></exception>
        protected override void SetPaymentTypes(FRINFO frinfo)
        {
            // Only an empty first or second name stops the dispatch; names three to five may be
            // empty and are still stored below.
            if (frinfo.PaymentTypeName1?.Length == 0 || frinfo.PaymentTypeName2?.Length == 0)
            {
                // This error currently applies to faulty communication with the printer. We want to inform the user and stop the dispatch.
                throw new EkasaException(EkasaPrintErrorTypeEnum.WarningPaymentTypeListIsEmpty, $"{nameof(this.SetPaymentTypes)}() - Failed to retrieve list of payment forms.");
            }

            // Keys 1 to 5 follow the order of the FRINFO name fields, so every name gets an entry
            // even when it is empty.
            this.PaymentTypesName = new Dictionary<Int32, String>(5)
            {
                { 1, frinfo.PaymentTypeName1 },
                { 2, frinfo.PaymentTypeName2 },
                { 3, frinfo.PaymentTypeName3 },
                { 4, frinfo.PaymentTypeName4 },
                { 5, frinfo.PaymentTypeName5 },
            };
        }

        /// <summary>
        /// Sets VAT rates that printer can support.
        /// </summary>
        /// <param name="frinfo"></param>
        protected override void SetVatRates(FRINFO frinfo)
        {
            // Maps a rate value to its index 1 to 5. Zero is skipped in the steps below because it
            // is always bound to index 5 at the end, and adding it earlier would make that final
            // Add throw on a duplicate key.
            this.VatRates = new Dictionary<Decimal, Int32>(5);
            if (frinfo.VatValue1 != Decimal.Zero)
            {
                this.VatRates.Add(frinfo.VatValue1, 1);
            }

            // A repeated rate keeps its lower index and is not added again, e.g. VatValue1 = 20
            // and VatValue2 = 20 give only {20 → 1}.
            if (!this.VatRates.Any(x => x.Key == frinfo.VatValue2) && frinfo.VatValue2 != Decimal.Zero)
            {
                this.VatRates.Add(frinfo.VatValue2, 2);
            }

            if (!this.VatRates.Any(x => x.Key == frinfo.VatValue3) && frinfo.VatValue3 != Decimal.Zero)
            {
                this.VatRates.Add(frinfo.VatValue3, 3);
            }

            if (!this.VatRates.Any(x => x.Key == frinfo.VatValue4) && frinfo.VatValue4 != Decimal.Zero)
            {
                this.VatRates.Add(frinfo.VatValue4, 4);
            }

            // This one is always default - fifth in order index + zero tax value.
            this.VatRates.Add(Decimal.Zero, 5);
        }
    }
}
