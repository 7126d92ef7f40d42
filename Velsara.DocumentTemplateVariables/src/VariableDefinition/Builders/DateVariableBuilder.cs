/*
 * Computes a date from a source date and a list of settings steps. BuildDate drops the time of
 * day, then applies each step in ascending Order. Set replaces a date part, Add shifts it forward,
 * and Subtract shifts it back by negating the value. Each step works on the result of the one
 * before, so the order changes the outcome. An unknown operation or date part letter throws
 * NotImplementedException.
 */
using System;
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.DependencyInjection;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Builders
{
    [StwDi.Transient]
    public class DateVariableBuilder : IDateVariableBuilder
    {
        public DateTime BuildDate(VariableDefinitionSourceValueSettingsSection sourceValueSettingsSection, DateTime date)
        {
            // Keeps only year, month and day, so 5 March 2024 14:30 becomes 5 March 2024 00:00,
            // with Kind Unspecified because this constructor sets none.
            var modifiedDate = new DateTime(date.Year, date.Month, date.Day);

            // Without a settings section the truncated source date is returned unchanged.
            if (sourceValueSettingsSection == null) return modifiedDate;

            // Steps are sorted by Order, not by list position, and OrderBy is stable, so equal
            // Order values keep list order. The collection must be non-null whenever the section
            // is.
            foreach (var sourceValue in sourceValueSettingsSection.SourceValueSettingsCollection.OrderBy(i => i.Order))
            {
                var value = sourceValue.Value;
                var variable = sourceValue.Variable;

                switch (sourceValue.VariableOperation)
                {
                    case Enums.VariableOperationEnum.Set:
                        modifiedDate = GetModifiedDateBySetOperation(modifiedDate, variable, value);
                        break;

                    case Enums.VariableOperationEnum.Add:
                        modifiedDate = GetModifiedDateByShiftOperation(modifiedDate, variable, value);
                        break;

                    case Enums.VariableOperationEnum.Subtract:
                        // Subtract reuses the shift logic with the value negated: Subtract 3 on d
                        // calls AddDays(-3).
                        modifiedDate = GetModifiedDateByShiftOperation(modifiedDate, variable, -value);
                        break;

                    default:
                        throw new NotImplementedException($"{nameof(DateVariableBuilder)} {nameof(BuildDate)} - operation '{sourceValue.VariableOperation}'");
                }
            }

            return modifiedDate;
        }

        /// <summary>
        /// Replaces one date part with value and keeps the others, clamping the day where the new
        /// month or year is shorter.
        /// </summary>
        private DateTime GetModifiedDateBySetOperation(DateTime date, string variable, int value)
        {
            switch (variable)
            {
                case Constants.DocumentTemplateVariableSettingsFragment.Day:
                    return date.ModifyDayOfDate(value);

                case Constants.DocumentTemplateVariableSettingsFragment.Month:
                    // Clamps the day to the length of the target month: 31 January 2023 with month
                    // set to 2 gives 28 February 2023. A month outside 1 to 12 throws
                    // ArgumentOutOfRangeException from DaysInMonth.
                    return new DateTime(date.Year, value, Math.Min(date.Day, DateTime.DaysInMonth(date.Year, value)));

                case Constants.DocumentTemplateVariableSettingsFragment.Quarter:
                    // Moves to day 1 of the month that
                    // DateCalculations.GetNumberOfFirstMonthInQuarter returns for the quarter
                    // value, dropping the original month and day.
                    return new DateTime(date.Year, DateCalculations.GetNumberOfFirstMonthInQuarter(value), 1);

                case Constants.DocumentTemplateVariableSettingsFragment.Year:
                    // Clamps for leap years: 29 February 2024 with year set to 2023 gives 28
                    // February 2023.
                    return new DateTime(value, date.Month, Math.Min(date.Day, DateTime.DaysInMonth(value, date.Month)));

                default:
                    throw new NotImplementedException("DateVariableBuilder GetModifiedDateBySetOperation - variable '" + variable + "'");
            }
        }

        /// <summary>
        /// Shifts one date part by value, which may be negative. AddMonths and AddYears clamp the
        /// day to the target month, so splitting a shift changes the result: 31 January 2024 plus 1
        /// month twice gives 29 March, while plus 2 months at once gives 31 March.
        /// </summary>
        private DateTime GetModifiedDateByShiftOperation(DateTime date, string variable, int value)
        {
            switch (variable)
            {
                case Constants.DocumentTemplateVariableSettingsFragment.Day:
                    return date.AddDays(value);

                case Constants.DocumentTemplateVariableSettingsFragment.Month:
                    return date.AddMonths(value);

                case Constants.DocumentTemplateVariableSettingsFragment.Quarter:
                    return date.AddQuarters(value);

                case Constants.DocumentTemplateVariableSettingsFragment.Year:
                    return date.AddYears(value);

                default:
                    throw new NotImplementedException("DateVariableBuilder GetModifiedDateByShiftOperation - variable '" + variable + "'");
            }
        }
    }
}
