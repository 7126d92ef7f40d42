/*
 * Filters the issued-invoice agenda by adding tax-date and invoice-type sections to the
 * liquidation document filter. On each PayerTypeChangedMessage it resets the tax-date section to
 * its factory default, recomputes the status and saves the filter under the IssuedInvoice agenda
 * type.
 */
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModelFactories;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Filters.Services;
using Pohoda.Core.Messenger;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class IssuedInvoiceAgendaFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
        /// <summary>
        /// Holding the token in a field keeps the subscription open for the model's lifetime,
        /// because MvvmCross messenger subscriptions are weak by default.
        /// </summary>
        private readonly MvxSubscriptionToken payerTypeChangedSubscriptionToken;

        public IssuedInvoiceAgendaFilterModel()
        {
            if(payerTypeChangedSubscriptionToken is null)
            {
                payerTypeChangedSubscriptionToken = Mvx.IoCProvider.Resolve<IMvxMessenger>()
                        .Subscribe<PayerTypeChangedMessage>(async message => await SetDefaultTaxDateFromToFilterSectionModelAfterPayerTypeChanged());
            }
        }

        public TaxDateFromToFilterSectionModel TaxDateFromToFilterSectionModel { get; set; }

        /// <summary>
        /// Typed as an interface, so any implementation offering IsDefault and IsEmpty can be
        /// assigned. It must be set before the checks run.
        /// </summary>
        public IIssuedInvoiceTypeFilterSectionModel IssuedInvoiceTypeFilterSectionModel { get; set; }

        private async Task SetDefaultTaxDateFromToFilterSectionModelAfterPayerTypeChanged()
        {
            TaxDateFromToFilterSectionModel = Mvx.IoCProvider.Resolve<IFilterSectionModelFactory<TaxDateFromToFilterSectionModel>>().CreateDefault();
            SetAgendaFilterStatus();
            await Mvx.IoCProvider.Resolve<IAgendaFilterService<IssuedInvoiceAgendaFilterModel>>().InsertOrUpdateAgendaFilter(this, FilterAgendaTypeEnum.IssuedInvoice);
        }

        protected override bool IsDefault()
        {
            return base.IsDefault()
                && TaxDateFromToFilterSectionModel.IsDefault()
                && IssuedInvoiceTypeFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                && TaxDateFromToFilterSectionModel.IsEmpty()
                && IssuedInvoiceTypeFilterSectionModel.IsEmpty();
        }
    }
}
