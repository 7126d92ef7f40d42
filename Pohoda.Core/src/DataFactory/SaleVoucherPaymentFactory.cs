/*
 * Builds a blank payment linked to a receipt by Guid. It has a fresh Guid and an exchange rate of
 * 1 per quantity 1, and every other field keeps its default.
 */
using Pohoda.Core.DataModels;
using System;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Factory pro vytvareni plateb Prodejnich dokladu
    /// </summary>
    public class SaleVoucherPaymentFactory
    {
        public SaleVoucherPayment Instantiate(Guid saleVoucherGuid)
        {
            return new SaleVoucherPayment
            {
                Guid = Guid.NewGuid(),
                SaleVoucherGuid = saleVoucherGuid,
                ExchangeRate = 1,
                ExchangeRateQuantity = 1,
            };
        }
    }
}
