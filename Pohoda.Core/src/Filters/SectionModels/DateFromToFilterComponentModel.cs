/*
 * Keeps a date from/to pair in step with a predefined range selection. Choosing a
 * SelectedDateRangeType runs SetDateRange, which computes both dates from today's date supplied by
 * IDateTimeService. Typing a date directly reclassifies the selection as WithoutLimits or
 * CustomLimits. The isSelectedDateRangeTypeChanging flag separates these two paths, so dates
 * written by SetDateRange don't overwrite the type that produced them. UseFullRange switches the
 * offered list between all range types and a list without the relative-age ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.SectionModels
{
    public class DateFromToFilterComponentModel : MvxNotifyPropertyChanged, IFilterComponent
    {
        /// <summary>
        /// Built once per type and shared by all instances; it holds every enum value in
        /// EnumHelper's order.
        /// </summary>
        private static readonly IReadOnlyList<PredefinedFilterDateRangeEnum> PredefinedFilterDateRangeEnums = EnumHelper.GetEnumValues<PredefinedFilterDateRangeEnum>().ToList();
        /// <summary>
        /// The full list minus six relative ranges: the four age bands, MoreThan360DaysAgo and
        /// UpTo30DaysBefore.
        /// </summary>
        private static readonly IReadOnlyList<PredefinedFilterDateRangeEnum> FilteredPredefinedFilterDateRangeEnums = EnumHelper.GetEnumValues<PredefinedFilterDateRangeEnum>().Where(x => x.NotIn(PredefinedFilterDateRangeEnum.LessThan30DaysAgo, PredefinedFilterDateRangeEnum.From30To90DaysAgo, PredefinedFilterDateRangeEnum.From90To180Days, PredefinedFilterDateRangeEnum.From180To360Days, PredefinedFilterDateRangeEnum.MoreThan360DaysAgo, PredefinedFilterDateRangeEnum.UpTo30DaysBefore)).ToList();

        /// <summary>
        /// Set only for the duration of SelectedDateRangeType's setter, so the date setters know
        /// the change comes from a predefined range.
        /// </summary>
        private bool isSelectedDateRangeTypeChanging;
        
        private DateTime? dateFrom;

        private DateTime? dateTo;

        private bool useFullRange;
        private PredefinedFilterDateRangeEnum selectedDateRangeType;

        /// <summary>
        /// The incoming value is compared before AdjustForDate is applied. The stored value is the
        /// adjusted one, and after notifying, the selection is reclassified unless a range type is
        /// being applied.
        /// </summary>
        public DateTime? DateFrom
        {
            get => dateFrom;
            set
            {
                if (dateFrom == value)
                {
                    return;
                }
                
                dateFrom = value.AdjustForDate();
                RaisePropertyChanged(nameof(DateFrom));
                SetCustomLimitsIfNeeded();
            }
        }

        /// <summary>
        /// Mirrors DateFrom: adjust, notify, then reclassify the selection.
        /// </summary>
        public DateTime? DateTo
        {
            get => dateTo;
            set
            {
                if (dateTo == value)
                {
                    return;
                }

                dateTo = value.AdjustForDate();
                RaisePropertyChanged(nameof(DateTo));
                SetCustomLimitsIfNeeded();
            }
        }
        
        /// <summary>
        /// Only the offered list changes; a selected type that is missing from the new list is
        /// kept. DateRangeTypes is raised so the picker rereads its items.
        /// </summary>
        public bool UseFullRange
        {
            get => useFullRange;
            set
            {
                if (useFullRange == value)
                {
                    return;
                }
                
                useFullRange = value;
                RaisePropertyChanged(nameof(DateRangeTypes));
            }
        }
        
        /// <summary>
        /// Excluded from data-contract serialization because it is rebuilt from UseFullRange on
        /// every read.
        /// </summary>
        [IgnoreDataMember]
        public IReadOnlyList<PredefinedFilterDateRangeEnum> DateRangeTypes => UseFullRange ? PredefinedFilterDateRangeEnums : FilteredPredefinedFilterDateRangeEnums;
        
        /// <summary>
        /// The flag is raised before SetDateRange and cleared after it. Without it, each date
        /// assignment inside SetDateRange would call SetCustomLimitsIfNeeded and replace the chosen
        /// type with CustomLimits, or with WithoutLimits once both dates are null.
        /// </summary>
        public PredefinedFilterDateRangeEnum SelectedDateRangeType
        {
            get => selectedDateRangeType;
            set
            {
                if (selectedDateRangeType == value)
                {
                    return;
                }

                isSelectedDateRangeTypeChanging = true;
                selectedDateRangeType = value;
                RaisePropertyChanged(nameof(SelectedDateRangeType));

                SetDateRange();
                isSelectedDateRangeTypeChanging = false;
            }
        }
        
        /// <summary>
        /// Intended for after dates are loaded into the model. It only classifies them as
        /// WithoutLimits or CustomLimits and never recognizes a matching predefined range.
        /// </summary>
        public void InitializeSelectedRangeWhenFilterIsSet()
        {
            SetCustomLimitsIfNeeded();
        }

        /// <summary>
        /// The service is resolved on every call, and .Date strips the time, so each bound is
        /// midnight. Any exception is logged and swallowed, which can leave only one of the two
        /// dates updated.
        /// </summary>
        private void SetDateRange()
        {
            var dateTimeService = Mvx.IoCProvider.Resolve<IDateTimeService>();
            var todayDate = dateTimeService.Now.Date;

            try
            {
                switch (SelectedDateRangeType)
                {
                    case PredefinedFilterDateRangeEnum.Today:
                        DateFrom = todayDate;
                        DateTo = todayDate;
                        break;

                    case PredefinedFilterDateRangeEnum.Yesterday:
                        DateFrom = todayDate.Date.AddDays(-1);
                        DateTo = todayDate.Date.AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.ThisWeek:
                        // Set current week limits.
                        DateFrom = GetNearestPreviousMonday(todayDate);
                        DateTo = DateFrom.Value.AddDays(6);
                        break;

                    case PredefinedFilterDateRangeEnum.LastWeek:
                        // The previous week's Monday through its Sunday.
                        DateFrom = GetNearestPreviousMonday(todayDate).AddDays(-7);
                        DateTo = DateFrom.Value.AddDays(6);
                        break;

                    case PredefinedFilterDateRangeEnum.ThisMonth:
                        var firstDayInCurrentMonth = new DateTime(todayDate.Year, todayDate.Month, 1);
                        DateFrom = firstDayInCurrentMonth;
                        // DaysInMonth gives the real last day, e.g. 29 for February in a leap
                        // year.
                        DateTo = new DateTime(todayDate.Year, todayDate.Month, DateTime.DaysInMonth(todayDate.Year, todayDate.Month));
                        break;

                    case PredefinedFilterDateRangeEnum.LastMonth:
                        var firstDayThisMonth = new DateTime(todayDate.Year, todayDate.Month, 1);
                        // The first of last month up to the day before the first of this month. In
                        // January, AddMonths(-1) rolls back into December of the previous year.
                        DateFrom = firstDayThisMonth.AddMonths(-1);
                        DateTo = new DateTime(todayDate.Year, todayDate.Month, 1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.CurrentYear:
                        DateFrom = new DateTime(todayDate.Year, 1, 1);
                        // January 1 plus one year minus one day gives December 31 of the same
                        // year.
                        DateTo = DateFrom.Value.AddYears(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.LastYear:
                        DateFrom = new DateTime(todayDate.Year, 1, 1).AddYears(-1);
                        DateTo = new DateTime(todayDate.Year, 1, 1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.WithoutLimits:
                        // Both bounds cleared, meaning no date restriction.
                        DateFrom = null;
                        DateTo = null;
                        break;

                    case PredefinedFilterDateRangeEnum.Last30Days:
                        // This range ends today and starts 29 days back, so it covers 30 days
                        // including today.
                        DateTo = todayDate;
                        DateFrom = todayDate.AddDays(-29);
                        break;

                    case PredefinedFilterDateRangeEnum.January:
                        DateFrom = new DateTime(todayDate.Year, 1, 1);
                        // The first of the month plus one month minus one day gives the month's
                        // last day, e.g. February 1 to February 28 or 29. Every month and quarter
                        // case uses today's year.
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.February:
                        DateFrom = new DateTime(todayDate.Year, 2, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.March:
                        DateFrom = new DateTime(todayDate.Year, 3, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.April:
                        DateFrom = new DateTime(todayDate.Year, 4, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.May:
                        DateFrom = new DateTime(todayDate.Year, 5, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.June:
                        DateFrom = new DateTime(todayDate.Year, 6, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.July:
                        DateFrom = new DateTime(todayDate.Year, 7, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.August:
                        DateFrom = new DateTime(todayDate.Year, 8, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.September:
                        DateFrom = new DateTime(todayDate.Year, 9, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.October:
                        DateFrom = new DateTime(todayDate.Year, 10, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.November:
                        DateFrom = new DateTime(todayDate.Year, 11, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.December:
                        DateFrom = new DateTime(todayDate.Year, 12, 1);
                        DateTo = DateFrom.Value.AddMonths(1).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.Quarter1:
                        DateFrom = new DateTime(todayDate.Year, 1, 1);
                        // The first day of the quarter plus three months minus one day, e.g. April
                        // 1 gives June 30 for Quarter2.
                        DateTo = DateFrom.Value.AddMonths(3).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.Quarter2:
                        DateFrom = new DateTime(todayDate.Year, 4, 1);
                        DateTo = DateFrom.Value.AddMonths(3).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.Quarter3:
                        DateFrom = new DateTime(todayDate.Year, 7, 1);
                        DateTo = DateFrom.Value.AddMonths(3).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.Quarter4:
                        DateFrom = new DateTime(todayDate.Year, 10, 1);
                        DateTo = DateFrom.Value.AddMonths(3).AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.UpTo30DaysBefore:
                        // Looks forward: today through 30 days ahead, 31 days inclusive.
                        DateFrom = todayDate;
                        DateTo = todayDate.AddDays(30);
                        break;

                    case PredefinedFilterDateRangeEnum.LessThan30DaysAgo:
                        // Counting today as day 0, this covers days 29 to 1 ago and leaves today
                        // out.
                        DateFrom = todayDate.AddDays(-29);
                        DateTo = todayDate.AddDays(-1);
                        break;

                    case PredefinedFilterDateRangeEnum.From30To90DaysAgo:
                        // With today as day 0, this range covers days 30 to 89 ago; the next
                        // ranges follow on from day 90 and day 180 without gaps.
                        DateFrom = todayDate.AddDays(-89);
                        DateTo = todayDate.AddDays(-30);
                        break;

                    case PredefinedFilterDateRangeEnum.From90To180Days:
                        // Covers days 179 to 90 ago, joining the previous band at day 90.
                        DateFrom = todayDate.AddDays(-179);
                        DateTo = todayDate.AddDays(-90);
                        break;

                    case PredefinedFilterDateRangeEnum.From180To360Days:
                        // Covers days 359 to 180 ago.
                        DateFrom = todayDate.AddDays(-359);
                        DateTo = todayDate.AddDays(-180);
                        break;

                    case PredefinedFilterDateRangeEnum.MoreThan360DaysAgo:
                        // Open start, ending exactly 360 days ago, so it follows on from the
                        // 359-day limit of the band above.
                        DateFrom = null;
                        DateTo = todayDate.AddDays(-360);
                        break;
                }
            }
            catch (Exception e)
            {
                // The log entry records today's date and the selected type that failed.
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.{nameof(SetDateRange)}(): failed resolve date range for '{todayDate}' '{SelectedDateRangeType}'."));
            }
        }
        
        /// <summary>
        /// Steps back to the Monday of a Monday-based week, e.g. Sunday goes back six days, so a
        /// Sunday belongs to the week ending on it. The default branch logs and throws for a value
        /// outside the seven weekdays; inside SetDateRange that exception is caught and logged
        /// again.
        /// </summary>
        private DateTime GetNearestPreviousMonday(DateTime date)                
        {
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    return date;

                case DayOfWeek.Tuesday:
                    return date.AddDays(-1);

                case DayOfWeek.Wednesday:
                    return date.AddDays(-2);

                case DayOfWeek.Thursday:
                    return date.AddDays(-3);

                case DayOfWeek.Friday:
                    return date.AddDays(-4);

                case DayOfWeek.Saturday:
                    return date.AddDays(-5);

                case DayOfWeek.Sunday:
                    return date.AddDays(-6);

                default:
                    LogProvider.ErrorLog.LogError(LoggedError.Create("Undefined DayOfWeek.", $"{GetType().Name}.{nameof(GetNearestPreviousMonday)}()"));
                    throw new Exception("Undefined DayOfWeek.");
            }
        }

        /// <summary>
        /// Writes the field instead of the property so that SetDateRange does not run again and
        /// replace the dates just entered. Both null maps to WithoutLimits, and any other mix,
        /// including only one bound set, maps to CustomLimits.
        /// </summary>
        private void SetCustomLimitsIfNeeded()
        {
            if (isSelectedDateRangeTypeChanging)
            {
                return;
            }
            
            if (DateFrom == null && DateTo == null)
            {
                selectedDateRangeType = PredefinedFilterDateRangeEnum.WithoutLimits;
                RaisePropertyChanged(nameof(SelectedDateRangeType));
                return;
            }

            if (DateFrom != null || DateTo != null)
            {
                selectedDateRangeType = PredefinedFilterDateRangeEnum.CustomLimits;
                RaisePropertyChanged(nameof(SelectedDateRangeType));
            }
        }
    }
}
