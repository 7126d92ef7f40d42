/*
 * Lists business partners on a root screen and lets the user search, resort, open or create
 * partners. A keyword search writes normalized text into the agenda filter model and then hands
 * off to the base search. Resorting reruns that search with an empty keyword. Creating a partner
 * must pass three gates in order: add rights, no running synchronization, and a loaded country
 * list. It then opens the partner editor with Guid.Empty, while opening an existing partner uses
 * its Guid. Both paths mark the editor as opened from this list.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Logging.Models;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.ViewModels.Messaging;
using System;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Util;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.SectionModels;
using Velsara.Common.Extensions;
using Pohoda.Core.ViewModels.DocumentAddresses;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.BusinessPartners
{
    [RootViewModel]
    public class BusinessPartnerListViewModel : FilterableListViewModelBase<BusinessPartner, BusinessPartnerAgendaFilterModel, NavigationParentItemDetail>
    {
        public override string Title => SharedStrings.BusinessPartnerListTitle;
                
        public override IMvxAsyncCommand CreateNewCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // The view model context scope wraps only the rights check and is disposed
                    // before any navigation or message.
                    using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(this))
                    {
                        if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<BusinessPartner>()) return;
                    }

                    if (CheckIfSynchronizationInProgress("NewEntityAction")) return;

                    // A null Countries makes the lifted comparison false, so a missing list and an
                    // empty list both end in the no-countries message.
                    if(App.Session.Countries?.Count > 0)
                    {
                        await NavigateToAsync<BusinessPartnerViewModel, DocumentAddressInitParameters>(new DocumentAddressInitParameters 
                        { 
                            Guid = Guid.Empty,
                            IsOpenedFromBusinessPartnerList= true
                        });
                    }
                    else
                    {
                        await UserInteractionService.ShowMessageAsync(SharedStrings.ErrorDataNoCountries);
                    }
                });
            }
        }

        protected override async Task ResortAsync()
        {
            await SearchFilterAsync(string.Empty);
        }

        protected override bool CheckItemOrderChange(BusinessPartner oldItem, BusinessPartner newItem)
        {
            // Null names are read as empty, so null and empty compare equal. True means the
            // normalized name changed and the item may need a new position.
            return !oldItem.CompanyNameOrNameNormalized.EmptyIfNull().Equals(newItem.CompanyNameOrNameNormalized.EmptyIfNull());
        }

        /// <summary>
        /// Sealed, so subclasses cannot change how the keyword reaches the filter model. The search
        /// section is switched on and given the normalized text before the base call runs.
        /// </summary>
        protected sealed override Task SearchFilterAsync(string searchedKeyword)
        {
            FilterModel.SearchedTextFilterSectionModel.IsActive = true;
            FilterModel.SearchedTextFilterSectionModel.SearchedText = searchedKeyword.NormalizeForSearch();
            return base.SearchFilterAsync(searchedKeyword);
        }

        protected override async Task NavigateToDetail(BusinessPartner entity, bool editable = true)
        {
            try
            {
                await NavigateToAsync<BusinessPartnerViewModel, DocumentAddressInitParameters>(new DocumentAddressInitParameters 
                { 
                    Guid = entity?.Guid ?? Guid.Empty,
                    Editable = editable,
                    IsOpenedFromBusinessPartnerList= true
                });
            }
            catch (Exception e)
            {
                // The error is logged under the runtime type and method name, for example
                // BusinessPartnerListViewModel.NavigateToDetail, and is not rethrown.
                ErrorLog.LogError(LoggedError.Create(e, GetType().Name + "." + nameof(NavigateToDetail)));
            }            
        }
    }
}
