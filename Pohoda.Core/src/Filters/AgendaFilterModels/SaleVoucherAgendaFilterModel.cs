/*
 * Sale-voucher filter that adds payment, voucher-type and Ekasa status sections to the document
 * filter. It appends them, in that order, to both inherited checks.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class SaleVoucherAgendaFilterModel : DocumentAgendaFilterModel
    {
        public SaleVoucherPaymentFilterSectionModel SaleVoucherPaymentFilterSectionModel { get; set; }

        public SaleVoucherTypeFilterSectionModel SaleVoucherTypeFilterSectionModel { get; set; }
        
        /// <summary>
        /// This section is part of both checks, so a non-default Ekasa status alone is enough to
        /// yield UserSpecified.
        /// </summary>
        public EkasaStatusFilterSectionModel EkasaStatusFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            return base.IsDefault()
                && SaleVoucherPaymentFilterSectionModel.IsDefault()
                && SaleVoucherTypeFilterSectionModel.IsDefault()
                && EkasaStatusFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                && SaleVoucherPaymentFilterSectionModel.IsEmpty()
                && SaleVoucherTypeFilterSectionModel.IsEmpty()
                && EkasaStatusFilterSectionModel.IsEmpty();
        }
    }
}
