/*
 * Builds the business partner agenda filter from nine section view models, binds each one to its
 * matching section of FilterModel, and validates a filled-in model before passing it to the base
 * check. InitializeFilterViewModel assigns every section property. CreateFilters and
 * ReloadFilterSectionViewModelFilterStates both read those properties, so they rely on it having
 * run first. Reloading points every section at FilterModel's current section objects and moves
 * each combo selection back to its first entry. The payment data section and its payment type
 * component share one section model object.
 */
namespace Pohoda.Core.Filters.AgendaFilterViewModels;

using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Filters.SectionViewModels.Components;
using Pohoda.Core.Services;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Velsara.Common.Extensions;
using Velsara.Common.Util;

using MvvmCross;

public class BusinessPartnerAgendaFilterViewModel : AgendaFilterViewModelBase<BusinessPartnerAgendaFilterModel>
{
    public SearchedTextFilterSectionViewModel BusinessPartnerIdentificationNumberFilterSectionViewModel { get; set; }

    public BusinessPartnerAddressFilterSectionViewModel BusinessPartnerAddressFilterSectionViewModel { get; set; }

    public BusinessPartnerBusinessRelationFilterSectionViewModel BusinessPartnerBusinessRelationFilterSectionViewModel { get; set; }

    public BusinessPartnerBusinessDataFilterSectionViewModel BusinessPartnerBusinessDataFilterSectionViewModel { get; set; }

    public BusinessPartnerPaymentDataFilterSectionViewModel BusinessPartnerPaymentDataFilterSectionViewModel { get; set; }

    public BusinessPartnerAdditionalDataFilterSectionViewModel BusinessPartnerAdditionalDataFilterSectionViewModel { get; set; }

    public BusinessPartnerCenterAndActivityFilterSectionViewModel BusinessPartnerCenterAndActivityFilterSectionViewModel { get; set; }

    public BusinessPartnerDuplicateRecordFilterSectionViewModel BusinessPartnerDuplicateRecordFilterSectionViewModel { get; set; }

    public BusinessPartnerAddressUsageFilterSectionViewModel BusinessPartnerAddressUsageFilterSectionViewModel { get; set; }

    /// <summary>
    /// Each section gets a title string and its own section of FilterModel. The address, payment
    /// and center/activity sections also get their combo item lists here, and the address countries
    /// come from a provider resolved through the MvvmCross IoC container.
    /// </summary>
    protected override async System.Threading.Tasks.Task InitializeFilterViewModel()
    {
        this.BusinessPartnerIdentificationNumberFilterSectionViewModel = new SearchedTextFilterSectionViewModel
        {
            FilterTitle = SharedStrings.BPIC,
            Filter = this.FilterModel.BusinessPartnerIdentificationNumberFilterSectionModel
        };

        this.BusinessPartnerAddressFilterSectionViewModel = new BusinessPartnerAddressFilterSectionViewModel
        {
            FilterTitle = SharedStrings.BusinessPartnerFilterAddress,
            Filter = this.FilterModel.BusinessPartnerAddressFilterSectionModel,
            Countries = Mvx.IoCProvider.Resolve<BusinessPartnerFilterCountryComboItemsProvider>().GetCountryComboItems()
        };

        this.BusinessPartnerBusinessRelationFilterSectionViewModel = new BusinessPartnerBusinessRelationFilterSectionViewModel
        {
            FilterTitle = SharedStrings.BusinessPartnerFilterBusinessRelation,
            Filter = this.FilterModel.BusinessPartnerBusinessRelationFilterSectionModel
        };

        this.BusinessPartnerBusinessDataFilterSectionViewModel = new BusinessPartnerBusinessDataFilterSectionViewModel
        {
            FilterTitle = SharedStrings.BusinessPartnerFilterBusinessData,
            Filter = this.FilterModel.BusinessPartnerBusinessDataFilterSectionModel
        };

        // PaymentTypeComponent is given the same section model as its parent, so the component and
        // the payment section hold one shared object rather than two copies of the payment state.
        this.BusinessPartnerPaymentDataFilterSectionViewModel = new BusinessPartnerPaymentDataFilterSectionViewModel
        {
            FilterTitle = SharedStrings.BusinessPartnerFilterPaymentData,
            Filter = this.FilterModel.BusinessPartnerPaymentDataFilterSectionModel,
            Currencies = this.GetCurrencies(),
            PaymentTypeComponent = new PaymentTypeComponent
            {
                Filter = this.FilterModel.BusinessPartnerPaymentDataFilterSectionModel,
                PaymentTypes = this.GetPaymentTypes()
            }
        };

        // This call is awaited before the remaining sections are built, so the selling price step
        // has finished before the task returned by this method completes.
        await this.BusinessPartnerPaymentDataFilterSectionViewModel.SetSellingPrices();

        this.BusinessPartnerAdditionalDataFilterSectionViewModel = new BusinessPartnerAdditionalDataFilterSectionViewModel
        {
            FilterTitle = SharedStrings.BusinessPartnerFilterAdditionalData,
            Filter = this.FilterModel.BusinessPartnerAdditionalDataFilterSectionModel
        };

        this.BusinessPartnerCenterAndActivityFilterSectionViewModel = new BusinessPartnerCenterAndActivityFilterSectionViewModel
        {
            FilterTitle = SharedStrings.OtherOptions,
            Filter = this.FilterModel.BusinessPartnerCenterAndActivityFilterSectionModel,
            Centers = this.GetCenters(),
            Activities = this.GetActivities()
        };

        this.BusinessPartnerDuplicateRecordFilterSectionViewModel = new BusinessPartnerDuplicateRecordFilterSectionViewModel
        {
            FilterTitle = SharedStrings.BusinessPartnerFilterDuplicateRecord,
            Filter = this.FilterModel.BusinessPartnerDuplicateRecordFilterSectionModel
        };

        this.BusinessPartnerAddressUsageFilterSectionViewModel = new BusinessPartnerAddressUsageFilterSectionViewModel
        {
            FilterTitle = SharedStrings.BusinessPartnerFilterUsedAddress,
            Filter = this.FilterModel.BusinessPartnerAddressUsageFilterSectionModel
        };
    }

    /// <summary>
    /// The base sections stay first and the nine business partner sections are appended in this
    /// fixed order. If a section property is still unassigned, a null entry is added.
    /// </summary>
    protected override List<IFilterSectionViewModel> CreateFilters()
    {
        List<IFilterSectionViewModel> filters = base.CreateFilters();

        filters.Add(this.BusinessPartnerIdentificationNumberFilterSectionViewModel);
        filters.Add(this.BusinessPartnerAddressFilterSectionViewModel);
        filters.Add(this.BusinessPartnerBusinessRelationFilterSectionViewModel);
        filters.Add(this.BusinessPartnerBusinessDataFilterSectionViewModel);
        filters.Add(this.BusinessPartnerPaymentDataFilterSectionViewModel);
        filters.Add(this.BusinessPartnerAdditionalDataFilterSectionViewModel);
        filters.Add(this.BusinessPartnerCenterAndActivityFilterSectionViewModel);
        filters.Add(this.BusinessPartnerDuplicateRecordFilterSectionViewModel);
        filters.Add(this.BusinessPartnerAddressUsageFilterSectionViewModel);

        return filters;
    }

    /// <summary>
    /// Each section's Filter is pointed at the section object FilterModel holds now; without this,
    /// a section would keep the object it was given at initialization. Combo selections go back to
    /// the first item of their list, or to null when the list is empty.
    /// </summary>
    protected override void ReloadFilterSectionViewModelFilterStates()
    {
        this.BusinessPartnerIdentificationNumberFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerIdentificationNumberFilterSectionModel;

        this.BusinessPartnerAddressFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerAddressFilterSectionModel;
        this.BusinessPartnerAddressFilterSectionViewModel.SelectedCountry = this.BusinessPartnerAddressFilterSectionViewModel.Countries.FirstOrDefault();

        this.BusinessPartnerBusinessRelationFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerBusinessRelationFilterSectionModel;

        this.BusinessPartnerBusinessDataFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerBusinessDataFilterSectionModel;

        this.BusinessPartnerPaymentDataFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerPaymentDataFilterSectionModel;
        // The component keeps its own reference to the payment section model, so it is rebound
        // separately from its parent section.
        this.BusinessPartnerPaymentDataFilterSectionViewModel.PaymentTypeComponent.Filter = this.FilterModel.BusinessPartnerPaymentDataFilterSectionModel;
        this.BusinessPartnerPaymentDataFilterSectionViewModel.SelectedSellingPrice = this.BusinessPartnerPaymentDataFilterSectionViewModel.SellingPrices.FirstOrDefault();
        this.BusinessPartnerPaymentDataFilterSectionViewModel.SelectedCurrency = this.BusinessPartnerPaymentDataFilterSectionViewModel.Currencies.FirstOrDefault();
        // GetPaymentTypes inserts the NotSelected placeholder at index 0, so this reset selects
        // that placeholder rather than a real payment type.
        this.BusinessPartnerPaymentDataFilterSectionViewModel.PaymentTypeComponent.SelectedPaymentType = this.BusinessPartnerPaymentDataFilterSectionViewModel.PaymentTypeComponent.PaymentTypes.FirstOrDefault();

        this.BusinessPartnerAdditionalDataFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerAdditionalDataFilterSectionModel;

        this.BusinessPartnerCenterAndActivityFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerCenterAndActivityFilterSectionModel;
        this.BusinessPartnerCenterAndActivityFilterSectionViewModel.SelectedCenter = this.BusinessPartnerCenterAndActivityFilterSectionViewModel.Centers.FirstOrDefault();
        this.BusinessPartnerCenterAndActivityFilterSectionViewModel.SelectedActivity = this.BusinessPartnerCenterAndActivityFilterSectionViewModel.Activities.FirstOrDefault();

        this.BusinessPartnerDuplicateRecordFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerDuplicateRecordFilterSectionModel;

        this.BusinessPartnerAddressUsageFilterSectionViewModel.Filter = this.FilterModel.BusinessPartnerAddressUsageFilterSectionModel;
    }

    /// <summary>
    /// Keeps session payment types that are not deleted and are used either in other agendas or in
    /// sale vouchers. For example, a non-deleted type with only IsUsedInSaleVoucher set is kept,
    /// while one with neither flag set is dropped.
    /// </summary>
    private List<PaymentType> GetPaymentTypes()
    {
        var paymentTypes = App.Session.PaymentTypes.Where(pt => !pt.IsDeleted() && (pt.IsUsedInOtherAgendas || pt.IsUsedInSaleVoucher)).ToList();

        // A placeholder entry with only Name set goes in front, so the list is never empty and the
        // first entry means no payment type is chosen.
        paymentTypes.Insert(0, new PaymentType
        {
            Name = SharedStrings.NotSelected
        });

        return paymentTypes;
    }

    /// <summary>
    /// The checks run in order and return on the first failure, so only one error is reported.
    /// base.CheckFilter runs only after both local checks pass.
    /// </summary>
    protected override CommonOperationResult CheckFilter(BusinessPartnerAgendaFilterModel filter)
    {
        // At least one address kind must be searched; with both main and delivery address flags
        // false, the filter is rejected.
        if (!filter.BusinessPartnerAddressFilterSectionModel.IsSearchingMainAddress && !filter.BusinessPartnerAddressFilterSectionModel.IsSearchingDeliveryAddress)
        {
            return CommonOperationResult.Error(SharedStrings.PleaseSelectAtLeastOneTypeOfAddress);
        }

        // DueDateLimit must lie between 0 and 2000 inclusive, so 0 and 2000 pass while -1 and 2001
        // are rejected.
        if (filter.BusinessPartnerPaymentDataFilterSectionModel.DueDateLimit < 0 || filter.BusinessPartnerPaymentDataFilterSectionModel.DueDateLimit > 2000)
        {
            return CommonOperationResult.Error(SharedStrings.DueDateLimitHasToBeInRange);
        }

        return base.CheckFilter(filter);
    }
}
