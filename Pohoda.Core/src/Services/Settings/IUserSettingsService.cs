/*
 * Declares settings scoped to one user Guid: the current company, the company list, per-company
 * offline readiness and the main menu item settings.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.Settings.Models;

namespace Pohoda.Core.Services.Settings
{
    public interface IUserSettingsService
    {
        Guid UserId { get; }

        void Initialize(Guid userId);

        bool IsInitializedFor(Guid userId);

        void ClearCurrentCompanyInfo();

        CurrentCompanyInfo GetCurrentCompanyInfo();

        void SetCurrentCompanyInfo(CurrentCompanyInfo companyInfo);

        /// <summary>
        /// Takes the change as an Action and returns the CurrentCompanyInfo, as an alternative to
        /// passing a whole instance to SetCurrentCompanyInfo.
        /// </summary>
        CurrentCompanyInfo UpdateCurrentCompanyInfo(Action<CurrentCompanyInfo> action);

        List<CompanyListItemInfo> GetCompanyList();

        void SetCompanyList(List<CompanyListItemInfo> companies);

        bool IsCompanyReadyForOfflineUsage(Guid companyGuid);

        void SetIsCompanyReadyForOfflineUsage(Guid companyGuid);

        MainMenuItemsSettings GetMainMenuItemsSettings();

        void SetMainMenuItemsSettings(MainMenuItemsSettings mainMenuItemsSettings);
    }
}
