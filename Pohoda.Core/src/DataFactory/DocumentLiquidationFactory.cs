/*
 * Creates a liquidation record that links a payment to a document, with the amount in both foreign
 * and home currency.
 */
using System;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.DataFactory
{
    public class DocumentLiquidationFactory<TLiquidation> where TLiquidation : ILiquidation, ICreatedDateSupport, new()
    {
        /// <summary>
        /// Date uses local time while CreatedDate uses UTC, so the two can fall on different days.
        /// </summary>
        public TLiquidation Instantiate(Guid documentGuid, decimal amountToPayInForeignCurrency, decimal amountToPayInHomeCurrency)
        {
            var liquidation = new TLiquidation
            {
                InvoiceGuid = documentGuid,
                AmountInForeignCurrency = amountToPayInForeignCurrency,
                Amount = amountToPayInHomeCurrency,
                Date = DateTime.Now,
                CreatedDate = DateTimeOffset.UtcNow,
            };

            return liquidation;
        }
    }
}
