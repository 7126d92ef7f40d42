/*
 * Maps an issue slip's status to its state icon in the transfer grid, using the same open, package
 * and send drawables as the order and offer converters.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Droid.Converters
{
    /// <summary>
    /// Statuses other than Processing and Success, including Edit, show the open icon.
    /// </summary>
    public class TransferGridIssueSlipStatusIconValueConverter : MvxValueConverter<IssueSlipStatusEnum, int>
    {
        protected override int Convert(IssueSlipStatusEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the order and offer converters, no end date is checked here, so an Edit slip
            // never gets the red open icon.
            if (value == IssueSlipStatusEnum.Edit)
                return Resource.Drawable.state_open;

            if (value == IssueSlipStatusEnum.Processing)
                return Resource.Drawable.state_package;

            if (value == IssueSlipStatusEnum.Success)
                return Resource.Drawable.state_send;

            return Resource.Drawable.state_open;
        }
    }
}
