/*
 * Builds the default sale voucher filter from the document default and adds payment, voucher type
 * and eKasa status sections. Each section is created only when the model lacks one, so sections
 * already present are kept unchanged.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Velsara.Common;

namespace Pohoda.Core.Filters.Providers
{
    public class SaleVoucherAgendaFilterProvider : DocumentAgendaFilterProvider<SaleVoucherAgendaFilterModel>
    {
        protected override SaleVoucherAgendaFilterModel CreateDefaultFilter(SaleVoucherAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            // Only the filter is passed on; agendaType is not forwarded to the base.
            var defaultFilter = base.CreateDefaultFilter(filter);

            // This starts active, with no payment type set.
            defaultFilter.SaleVoucherPaymentFilterSectionModel ??= new SaleVoucherPaymentFilterSectionModel
            {
                IsActive = true,
                PaymentTypeId = null
            };
            
            // This starts inactive. Its flags preselect sale vouchers, deposits, withdrawals and
            // partially refunded documents, and leave the three other refund-related states off.
            defaultFilter.SaleVoucherTypeFilterSectionModel ??= new SaleVoucherTypeFilterSectionModel
            {
                IsActive = false,
                IsSaleVoucher = true,
                IsDeposit = true,
                IsWithdrawal = true,
                IsRefundingDocument = false,
                IsRefundingDocumentWithoutBinding = false,
                IsRefundedDocument = false,
                IsPartiallyRefundedDocument = true
            };

            // This starts inactive, with all three print states selected.
            defaultFilter.EkasaStatusFilterSectionModel ??= new EkasaStatusFilterSectionModel
            {
                IsActive = false,
                ShowError = true,
                ShowPrinted = true,
                ShowNotPrinted = true
            };
                     
            return defaultFilter;
        }        
    }
}
