/*
 * Colors a company list entry: the company open in the current session gets an opaque highlight
 * color, and every other entry gets a translucent black.
 */
using Pohoda.Core;
using Pohoda.Core.Services.Settings.Models;
using Velsara.Common.Extensions;
using System;
using System.Drawing;
using System.Globalization;
using MvvmCross.Plugin.Color;

namespace Pohoda.Droid.Converters
{
    public class CompanyTextColorValueConverter : MvxColorValueConverter<CompanyListItemInfo>
    {
        protected override Color Convert(CompanyListItemInfo value, object parameter, CultureInfo culture)
        {
            CurrentSession session = App.TryGetSession();
            // Stays null when no session exists, which makes the check below fail so every entry
            // gets the default color.
            Guid? companyGuid = default;

            if (session != null)
            {
                companyGuid = session.CompanyGuid;
            }

            if (value != null && !companyGuid.IsNullOrEmpty() &&
                value.Guid == companyGuid)
            {
                // Three-argument FromArgb is fully opaque; the fallback below uses alpha 188 of
                // 255.
                return Color.FromArgb(3, 169, 244);
            }
            return Color.FromArgb(188, 0, 0, 0);
        }
    }
}
