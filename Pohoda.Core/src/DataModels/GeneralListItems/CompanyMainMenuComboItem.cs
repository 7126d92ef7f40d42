/*
 * A company entry for the main menu combo box that also carries the signed-in user's full name.
 */
namespace Pohoda.Core.DataModels.GeneralListItems
{
    using Pohoda.Core.Services.Settings.Models;

    public class CompanyMainMenuComboItem : CompanyListItemInfo
    {
        #region  Public Properties and Indexers
        public string UserFullName { get; set; }
        #endregion

        public CompanyMainMenuComboItem(CompanyListItemInfo company, string userFullName)
        {
            // Only Guid, Name and IsReadyForOfflineUsage are copied from the source company. Any
            // other inherited property keeps its default value.
            this.Guid = company.Guid;
            this.Name = company.Name;
            this.IsReadyForOfflineUsage = company.IsReadyForOfflineUsage;
            this.UserFullName = userFullName;
        }
    }
}
