/*
 * A country list item. ToString returns the localized Name, so list controls show that name
 * without a display template.
 */
namespace Pohoda.Core.DataModels.GeneralListItems
{
    using System;

    public class Country : DataMemberWithGuid
    {
        #region  Public Properties and Indexers
        public string Code { get; set; }

        public string Name { get; set; }

        public string EnglishName { get; set; }

        public int NumericCode { get; set; }

        public DateTime ModifiedDate { get; set; }
        #endregion

        public override string ToString()
        {
            return this.Name;
        }
    }
}
