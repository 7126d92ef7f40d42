/*
 * Filters the issued tax documents for advance invoices and keeps the tax-date section in step
 * with payer-type changes. Each PayerTypeChangedMessage resets that section to its factory
 * default, recomputes the status and saves the filter.
 */
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModelFactories;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.Services;
using Pohoda.Core.Messenger;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class AdvanceInvoiceTaxDocumentAgendaFilterModel : DocumentAgendaFilterModel
    {
        /// <summary>
        /// Keeping the token in a field keeps the subscription alive as long as the model.
        /// MvvmCross messenger subscriptions are weak by default, so without the token the handler
        /// could stop firing.
        /// </summary>
        private readonly MvxSubscriptionToken payerTypeChangedSubscriptionToken;

        public AdvanceInvoiceTaxDocumentAgendaFilterModel()
        {
            if(payerTypeChangedSubscriptionToken is null)
            {
                payerTypeChangedSubscriptionToken = Mvx.IoCProvider.Resolve<IMvxMessenger>()
                        .Subscribe<PayerTypeChangedMessage>(async message => await SetDefaultTaxDateFromToFilterSectionModelAfterPayerTypeChanged());
            }
        }

        public TaxDateFromToFilterSectionModel TaxDateFromToFilterSectionModel { get; set; }

        private async Task SetDefaultTaxDateFromToFilterSectionModelAfterPayerTypeChanged()
        {
            // The status is recomputed after the reset and before saving. That way the stored
            // filter and the published FilterStatusChangedMessage both reflect the new default
            // tax-date range.
            TaxDateFromToFilterSectionModel = Mvx.IoCProvider.Resolve<IFilterSectionModelFactory<TaxDateFromToFilterSectionModel>>().CreateDefault();
            SetAgendaFilterStatus();
            await Mvx.IoCProvider.Resolve<IAgendaFilterService<AdvanceInvoiceTaxDocumentAgendaFilterModel>>().InsertOrUpdateAgendaFilter(this, FilterAgendaTypeEnum.AdvanceInvoiceTaxDocument);
        }

        protected override bool IsDefault()
        {
            return base.IsDefault()
                 && TaxDateFromToFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                && TaxDateFromToFilterSectionModel.IsEmpty();
        }
    }
}
