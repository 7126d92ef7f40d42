/*
 * Payment method record synchronized through PhSyncableEntityBase. It holds a name, a description,
 * payment type codes, flags for which agendas use it and optional currency values. ToString
 * returns Name, so controls that display an object as a string show its name.
 */
using System;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.DataModels
{
    public class PaymentType : PhSyncableEntityBase
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string GeneralPaymentTypeCode { get; set; }

        public bool IsUsedInSaleVoucher { get; set; }

        public bool IsUsedInOtherAgendas { get; set; }

        public bool IsDefault { get; set; }

        public Guid? CurrencyGuid { get; set; }
        public int? Quantity { get; set; }
        public decimal? ExchangeRate { get; set; }
        public string EkasaGeneralPaymentTypeCode { get; set; }
        public decimal? TicketValue { get; set; }

        public override string ToString() => Name;
    }
}
