/*
 * Returns the grammatically fitting form of the words for hour, day, month and year for a given
 * count. The three forms of each word are read from the InflectedWords resources in the culture
 * given at construction. Each public method fetches its word's five-and-more, two-to-four and one
 * forms, then leaves the choice by count to IntegerExtensions.GetCorrectWordFormByCount.
 */
using System.Globalization;
using System.Resources;
using Velsara.Common.Extensions;
using Velsara.Common.Resources;

namespace Velsara.Common.Services
{
    public class InflectionService
    {
        private ResourceManager resourceManager;

        /// <summary>
        /// Fetches the resource manager on first use and caches it in the field.
        /// </summary>
        private ResourceManager ResourceManager => resourceManager ?? (resourceManager = InflectedWords.ResourceManager);

        /// <summary>
        /// Every lookup uses this culture, not the thread's current UI culture.
        /// </summary>
        private CultureInfo CultureInfo { get; set; }

        public InflectionService(CultureInfo cultureInfo)
        {
            CultureInfo = cultureInfo;
        }

        public string GetInflectedHourWord(int hourQuantity)
        {
            // The forms are passed in the order five-and-more, two-to-four, one, and the other
            // three methods follow the same order. All three strings are looked up on every call,
            // whatever the count.
            return IntegerExtensions.GetCorrectWordFormByCount(hourQuantity, GetLocalizedString("Hour_FiveAndMore"), GetLocalizedString("Hour_FromTwoToFour"), GetLocalizedString("Hour_One"));
        }

        public string GetInflectedDayWord(int dayQuantity)
        {
            return IntegerExtensions.GetCorrectWordFormByCount(dayQuantity, GetLocalizedString("Day_FiveAndMore"), GetLocalizedString("Day_FromTwoToFour"), GetLocalizedString("Day_One"));
        }

        public string GetInflectedMonthWord(int monthQuantity)
        {
            return IntegerExtensions.GetCorrectWordFormByCount(monthQuantity, GetLocalizedString("Month_FiveAndMore"), GetLocalizedString("Month_FromTwoToFour"), GetLocalizedString("Month_One"));
        }

        public string GetInflectedYearWord(int yearQuantity)
        {
            return IntegerExtensions.GetCorrectWordFormByCount(yearQuantity, GetLocalizedString("Year_FiveAndMore"), GetLocalizedString("Year_FromTwoToFour"), GetLocalizedString("Year_One"));
        }

        private string GetLocalizedString(string resource)
        {
            return ResourceManager.GetString(resource, CultureInfo);
        }
    }
}
