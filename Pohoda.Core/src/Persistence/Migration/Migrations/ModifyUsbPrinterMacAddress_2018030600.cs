/*
 * Rewrites SelectedPrinterMacAddress for CompanyDeviceSettings rows whose SelectedPrinterPort is
 * 1. When the stored text holds two or more colons, it is cut at its last colon. A private
 * two-property class receives only the Guid and address chosen by the query. Each changed row is
 * then updated by Guid with bound parameters.
 */
using SQLite;
using Velsara.Common.Migration;
using System;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018030600)]
    public class ModifyUsbPrinterMacAddress_2018030600 : DatabaseMigrationBase
    {
        public override void Up()
        {
            foreach (var deviceSettings in Connection.Query<CompanyDeviceSettings>(
                $"SELECT {nameof(CompanyDeviceSettings.Guid)}, {nameof(CompanyDeviceSettings.SelectedPrinterMacAddress)} " +
                $"FROM CompanyDeviceSettings WHERE SelectedPrinterPort = 1;"))
            {
                if (string.IsNullOrEmpty(deviceSettings.SelectedPrinterMacAddress))
                {
                    continue;
                }
                var firstColonIndex = deviceSettings.SelectedPrinterMacAddress.IndexOf(':');
                var lastColonIndex = deviceSettings.SelectedPrinterMacAddress.LastIndexOf(':');
                if (lastColonIndex == -1 || firstColonIndex == lastColonIndex)
                {
                    //nothing to modify, there is one or zero ':' chars
                    continue;
                }
                // Everything from the last colon onward is dropped. For example, A:B:C:7 has its
                // last colon at index 5 and becomes A:B:C.
                var usbMacAddress = deviceSettings.SelectedPrinterMacAddress.Substring(0, lastColonIndex);
                Connection.Execute($"UPDATE {nameof(CompanyDeviceSettings)} SET {nameof(CompanyDeviceSettings.SelectedPrinterMacAddress)} = ? WHERE {nameof(CompanyDeviceSettings.Guid)} = ?;", usbMacAddress, deviceSettings.Guid.ToString("D"));
            }
        }

        /// <summary>
        /// The query maps only the two selected columns onto these properties by name, which is all
        /// the rewrite needs.
        /// </summary>
        private class CompanyDeviceSettings
        {
            public Guid Guid { get; set; }
            public string SelectedPrinterMacAddress { get; set; }
        }
    }
}
