/*
 * Limits a dialog to a date window: CanShowDialog tests today against the minimum and maximum
 * dates, which subclasses supply and combine with their own checks.
 */
using MvvmCross;
using Pohoda.Core.Extensions;
using System;

namespace Pohoda.Core.Services.Dialogs.Html.Temporary
{
    public abstract class TemporaryHtmlInfoDialogServiceBase : HtmlInfoDialogServiceBase
    {
        protected abstract DateTime DialogDisplayMaximumDate { get; }

        protected abstract DateTime DialogDisplayMinimumDate { get; }

        protected override bool CanShowDialog() => Mvx.IoCProvider.Resolve<IDateTimeService>().Today.IsBetween(DialogDisplayMinimumDate, DialogDisplayMaximumDate);
    }
}
