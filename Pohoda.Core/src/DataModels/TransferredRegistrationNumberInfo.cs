/*
 * Transfer record for a registration-number grid row, optionally tagged with the item template it
 * belongs to.
 */
using Pohoda.Core.DataTypes;
using System;

namespace Pohoda.Core.DataModels
{
    public class TransferredRegistrationNumberInfo : TransferredItemInfoBase<RegistrationNumberTransferGridRow>
    {
        /// <summary>
        /// Set only by the three-argument constructor; the other constructors leave it as
        /// Guid.Empty.
        /// </summary>
        public Guid ItemTemplateId { get; }

        public TransferredRegistrationNumberInfo(Guid itemTemplateId, Guid id, decimal transferredQuantity)
            : base(id, transferredQuantity)
        {
            ItemTemplateId = itemTemplateId;
        }

        public TransferredRegistrationNumberInfo(Guid id,  decimal transferredQuantity) : base(id, transferredQuantity)
        {
        }

        public TransferredRegistrationNumberInfo(RegistrationNumberTransferGridRow entity, decimal transferredQuantity) :
            base(entity, transferredQuantity)
        {
        }

        public TransferredRegistrationNumberInfo(RegistrationNumberTransferGridRow entity) : base(entity)
        {
        }
    }
}
