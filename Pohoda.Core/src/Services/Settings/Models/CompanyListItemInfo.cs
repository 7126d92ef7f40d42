using Pohoda.Core.DataModels;
using Velsara.Common.Constants;
using System;

namespace Pohoda.Core.Services.Settings.Models
{
    /// <summary>
    /// Identity is the Guid alone, which is what list change detection and the offline flag
    /// carry-over rely on.
    /// </summary>
    public class CompanyListItemInfo
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }

        public bool IsReadyForOfflineUsage { get; set; }

        /// <summary>
        /// Indicates if company is deleted or not.
        /// 
        /// WE DO NOT REMOVE DELETED ITEMS COMPLETELY BECAUSE WE ADDITIONALLY KEEP INFO 
        /// IF SPECIFIC ved (COMPANY DB) IS READY FOR OFFLINE USAGE. 
        /// IF COMPANY IS DELETED AND READY FOR USAGE AND THEN IS UPLOADED IN FUTURE, WE KNOW THAT IS READY 
        /// FOR USAGE WITHOUT SYNCHRONIZATION CHECK!
        /// 
        /// Ideally this should be stored differently, but for backward compatibility purposes with 
        /// older Pohoda versions, we do not want to change "AccountCompanies" setting value.
        /// </summary>
        public bool IsDeleted { get; set; }

        public override string ToString()
        {
            return Name;
        }

        #region Equals & hash & operators

        /// <summary>
        /// Name and flags are ignored, so two items for one company with different names count as
        /// equal.
        /// </summary>
        protected bool Equals(CompanyListItemInfo other)
        {
            return Guid.Equals(other.Guid);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type matching keeps a subclass instance from ever equalling a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((CompanyListItemInfo)obj);
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }

        #endregion
    }
}
