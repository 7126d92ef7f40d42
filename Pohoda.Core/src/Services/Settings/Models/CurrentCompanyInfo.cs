/*
 * Holds the Guid of the selected company; CreateDefault leaves it as Guid.Empty.
 */
using System;

namespace Pohoda.Core.Services.Settings.Models
{
    public class CurrentCompanyInfo
    {
        public static CurrentCompanyInfo CreateDefault()
        {
            return new CurrentCompanyInfo();
        }

        public Guid Guid { get; set; }
    }
}
