/*
 * Maps an issue slip status to its grid status icon for finished, partially finished and open
 * slips.
 */
using Pohoda.Core.DataModels.Enums;
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Pohoda.Droid.Converters
{
    public class GridIssueSlipStatusIconValueConverter : MvxValueConverter<IssueSlipStatusEnum, int>
    {
        protected override int Convert(IssueSlipStatusEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case IssueSlipStatusEnum.Finished:
                    return Resource.Drawable.material_icon_issue_slip_status_completed;

                case IssueSlipStatusEnum.PartiallyFinished:
                    return Resource.Drawable.material_icon_issue_slip_status_partially_completed;

                // Unfinished and any status value without its own case share the open icon, so a
                // status added later shows as open until it is given a case.
                case IssueSlipStatusEnum.Unfinished:
                    return Resource.Drawable.material_icon_issue_slip_status_open;

                default:
                    return Resource.Drawable.material_icon_issue_slip_status_open;
            }
        }
    }
}
