/*
 * Lists the predefined date ranges a filter can offer, from no limit and custom limits through
 * spans named by day counts and periods relative to today to single months and quarters; every
 * member carries a Display attribute naming its SharedStrings label key.
 */
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.Filters.Enums
{
    public enum PredefinedFilterDateRangeEnum
    {
        /// <summary>
        /// Zero is the enum default, so an uninitialized value means WithoutLimits.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "WithoutLimits")]
        WithoutLimits = 0,
        [Display(ResourceType = typeof(SharedStrings), Name = "CustomLimits")]
        CustomLimits = 1,
        /// <summary>
        /// Values 2 to 7 are named after day counts of 30, 90, 180 and 360.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "UpTo30DaysBefore")]
        UpTo30DaysBefore = 2,
        [Display(ResourceType = typeof(SharedStrings), Name = "LessThan30DaysAgo")]
        LessThan30DaysAgo = 3,
        [Display(ResourceType = typeof(SharedStrings), Name = "From30To90DaysAgo")]
        From30To90DaysAgo = 4,
        [Display(ResourceType = typeof(SharedStrings), Name = "From90To180Days")]
        From90To180Days = 5,
        [Display(ResourceType = typeof(SharedStrings), Name = "From180To360Days")]
        From180To360Days = 6,
        [Display(ResourceType = typeof(SharedStrings), Name = "MoreThan360DaysAgo")]
        MoreThan360DaysAgo = 7,
        /// <summary>
        /// Values 8 to 15 are named after periods relative to the current date: today, yesterday,
        /// this and last week, month and year.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "Today")]
        Today = 8,
        [Display(ResourceType = typeof(SharedStrings), Name = "Yesterday")]
        Yesterday = 9,
        [Display(ResourceType = typeof(SharedStrings), Name = "ThisWeek")]
        ThisWeek = 10,
        [Display(ResourceType = typeof(SharedStrings), Name = "LastWeek")]
        LastWeek = 11,
        [Display(ResourceType = typeof(SharedStrings), Name = "ThisMonth")]
        ThisMonth = 12,
        [Display(ResourceType = typeof(SharedStrings), Name = "LastMonth")]
        LastMonth = 13,
        [Display(ResourceType = typeof(SharedStrings), Name = "CurrentYear")]
        CurrentYear = 14,
        [Display(ResourceType = typeof(SharedStrings), Name = "LastYear")]
        LastYear = 15,
        [Display(ResourceType = typeof(SharedStrings), Name = "Last30Days")]
        Last30Days = 16,
        /// <summary>
        /// Months run from January 17 to December 28 in calendar order, so the value minus 16 is
        /// the month number, e.g. March 19 - 16 = 3.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "January")]
        January = 17,
        [Display(ResourceType = typeof(SharedStrings), Name = "February")]
        February = 18,
        [Display(ResourceType = typeof(SharedStrings), Name = "March")]
        March = 19,
        [Display(ResourceType = typeof(SharedStrings), Name = "April")]
        April = 20,
        [Display(ResourceType = typeof(SharedStrings), Name = "May")]
        May = 21,
        [Display(ResourceType = typeof(SharedStrings), Name = "June")]
        June = 22,
        [Display(ResourceType = typeof(SharedStrings), Name = "July")]
        July = 23,
        [Display(ResourceType = typeof(SharedStrings), Name = "August")]
        August = 24,
        [Display(ResourceType = typeof(SharedStrings), Name = "September")]
        September = 25,
        [Display(ResourceType = typeof(SharedStrings), Name = "October")]
        October = 26,
        [Display(ResourceType = typeof(SharedStrings), Name = "November")]
        November = 27,
        [Display(ResourceType = typeof(SharedStrings), Name = "December")]
        December = 28,
        /// <summary>
        /// Quarters follow at 29 to 32; the value minus 28 gives the quarter, e.g. Quarter3 31 - 28
        /// = 3.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "Quarter1")]
        Quarter1 = 29,
        [Display(ResourceType = typeof(SharedStrings), Name = "Quarter2")]
        Quarter2 = 30,
        [Display(ResourceType = typeof(SharedStrings), Name = "Quarter3")]
        Quarter3 = 31,
        /// <summary>
        /// Quarter4 (32) is the highest value; explicit numbers keep each member's value fixed
        /// regardless of its position in the list.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "Quarter4")]
        Quarter4 = 32
    }
}
