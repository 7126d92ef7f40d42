/*
 * Extends GuidHolder with an Ekasa Guid and its Ekasa status.
 */
namespace Pohoda.Core.DataTypes
{
    using System;
    using Pohoda.Core.DataModels.Enums;

    public class SaleVoucherEkasaStatusHolder : GuidHolder
    {
        public Guid EkasaGuid { get; set; }

        public EkasaStatusEnum EkasaStatus { get; set; }
    }
}
