/*
 * Reads the settings section of a placeholder into a list of part operations that adjust the
 * source date. Read splits the fragment on ',' and classifies each element. An element holding '+'
 * or '-' goes through IsVariablePartSettingFragment and becomes an Add or Subtract on a part
 * letter. Otherwise the first of 'd', 'm' or 'q' found in it makes it a Set of that part. Range
 * helpers bound every number, and the first element that fails makes the whole call return the
 * error result; on success the list keeps the elements in written order.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition.Sections.VariableSettings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Common.Util;
    using static DependencyInjection.StwDi;
    using Enums;
    using Models;

    /// <summary>
    /// Reads a ','-separated settings list: "d5", "m3" or "q2" set a part; "d+2" or "y-1" shift a
    /// part.
    /// </summary>
    [Transient]
    public class DocumentTemplateVariableSourceVariableSettingsReader : IDocumentTemplateVariableSourceVariableSettingsReader
    {
        public CommonOperationResult<VariableDefinitionSourceValueSettingsSection> Read(string variableFragment)
        {
            // The same error object is returned from every failing branch, so a caller cannot tell
            // which element was wrong.
            var result = CommonOperationResult.Error<VariableDefinitionSourceValueSettingsSection>("Invalid validation");

            var sourceValueSettingsCollection = new List<VariableDefinitionSourceValueSettings>();
            // A trailing or doubled comma, as in "d5,", leaves an empty element that matches no
            // branch and fails the section; repeated parts such as "d5,d6" both pass and are both
            // kept.
            var elements = variableFragment.Split(',');
            foreach (var element in elements)
            {
                // Set is the default operation; the '+' and '-' branches replace it with Add or
                // Subtract.
                var sourceValueSettings =
                    new VariableDefinitionSourceValueSettings
                    {
                        VariableOperation = VariableOperationEnum.Set
                    };

                // '+' and '-' are checked before letters, since shift fragments also contain a
                // part letter.
                if (element.Contains("+"))
                {
                    if (IsVariablePartSettingFragment(element, '+', out int shift, out string variableName) == false)
                    {
                        return result;
                    }

                    // Example: "m+3" splits into "m" and "3", giving Add of 3 on part "m"; the
                    // stored Value is never negative, because the operation carries the direction
                    // and the range checks reject anything below 1.
                    sourceValueSettings.VariableOperation = VariableOperationEnum.Add;
                    sourceValueSettings.Value = shift;
                    sourceValueSettings.Variable = variableName;
                    sourceValueSettingsCollection.Add(sourceValueSettings);
                    continue;
                }
                // Because "d-5" contains '-', it is read as a subtraction, not as a day value.
                if (element.Contains("-"))
                {
                    if (IsVariablePartSettingFragment(element, '-', out int shift, out string variableName) == false)
                    {
                        return result;
                    }

                    // Example: "y-1" gives Subtract of 1 on part "y"; an element with both signs,
                    // such as "d-1+2", is taken by the '+' branch first and fails there because
                    // "d-1" is not a part letter.
                    sourceValueSettings.VariableOperation = VariableOperationEnum.Subtract;
                    sourceValueSettings.Value = shift;
                    sourceValueSettings.Variable = variableName;
                    sourceValueSettingsCollection.Add(sourceValueSettings);
                    continue;
                }
                // Letters are tested in the order d, m, q, so an element holding several, such as
                // "dm3", is read as a day and fails because "m3" is not a number.
                if (element.Contains("d"))
                {
                    // Removing every 'd' means "d1d" also parses as 1.
                    if (int.TryParse(element.Replace("d", string.Empty), out int day) == false)
                    {
                        return result;
                    }

                    // Example: "d15" yields 15 and is stored as Set of day 15, while "d0" or "d32"
                    // fail the range check; int.TryParse also accepts surrounding whitespace, so "
                    // d5" yields 5.
                    if (IsDayInSettingsFragmentValid(day) == false)
                    {
                        return result;
                    }
                    
                    // Overwritten two lines below; only the part letter is stored.
                    sourceValueSettings.Variable = element;
                    sourceValueSettings.Value = day;
                    sourceValueSettings.Variable = "d";
                    sourceValueSettingsCollection.Add(sourceValueSettings);
                    continue;
                }
                if (element.Contains("m"))
                {
                    // Only 'm' characters are removed, so "m3" gives a Set of month 3, and values
                    // from 1 to 12 are accepted.
                    if (int.TryParse(element.Replace("m", string.Empty), out int month) == false)
                    {
                        return result;
                    }

                    if (IsMonthInSettingsFragmentValid(month) == false)
                    {
                        return result;
                    }

                    sourceValueSettings.Variable = element;
                    sourceValueSettings.Value = month;
                    sourceValueSettings.Variable = "m";
                    sourceValueSettingsCollection.Add(sourceValueSettings);
                    continue;
                }
                if (element.Contains("q"))
                {
                    // Example: "q2" gives a Set of quarter 2; no set branch exists for years, so
                    // "y5" reaches the final return and fails.
                    if (int.TryParse(element.Replace("q", string.Empty), out int quarter) == false)
                    {
                        return result;
                    }

                    if (IsQuarterInSettingsFragmentValid(quarter) == false)
                    {
                        return result;
                    }

                    sourceValueSettings.Variable = element;
                    sourceValueSettings.Value = quarter;
                    sourceValueSettings.Variable = "q";
                    sourceValueSettingsCollection.Add(sourceValueSettings);
                    continue;
                }

                // A fragment with none of the recognised markers fails the whole section, so an
                // unknown element rejects all others too.
                return result;
            }

            // Reached only when every element was accepted, so the collection is never partial.
            return
                CommonOperationResult.OkWithValue(
                    new VariableDefinitionSourceValueSettingsSection
                    {
                        SourceValueSettingsCollection = sourceValueSettingsCollection
                    });
        }

        private bool IsVariablePartSettingFragment(
            string variableFragmentPart, 
            char variablePlaceholder,
            out int shift,
            out string variableName)
        {
            // Out parameters must be assigned before any return; these defaults are what the
            // split-count rejection leaves behind.
            shift = 0;
            variableName = null;
            // Exactly one sign is allowed: "d+1+2" splits into three parts and is rejected.
            var subFragments = variableFragmentPart.Split(variablePlaceholder);
            
            // Example: "+5" splits into "" and "5" and passes this count, but the empty part
            // letter then fails the next check.
            if (subFragments.Length != 2)
            {
                return false;
            }

            if (IsVariableSubPartSettingsFragment(subFragments[0], out variableName) == false)
            {
                return false;
            }

            // int.TryParse accepts a leading sign, so "d+-3" parses as -3 and is then rejected by
            // the range check.
            if (int.TryParse(subFragments[1], out shift) == false)
            {
                return false;
            }

            // Shift ranges equal the set ranges: days 1-31, months 1-12, quarters 1-4, years 1-10.
            // A shift of zero is never allowed.
            if (subFragments[0] == "d"
                && IsDayInSettingsFragmentValid(shift) == false)
            {
                return false;
            }

            if (subFragments[0] == "m"
                && IsMonthInSettingsFragmentValid(shift) == false)
            {
                return false;
            }

            if (subFragments[0] == "q"
                && IsQuarterInSettingsFragmentValid(shift) == false)
            {
                return false;
            }

            // At most one of these four checks applies, because the sub-part check above already
            // limited the letter to d, m, q or y.
            if (subFragments[0] == "y"
                && IsYearInSettingsFragmentValid(shift) == false)
            {
                return false;
            }

            // Example: "d+31" passes with a shift of 31, "q+5" fails the quarter check, and "y+10"
            // is the largest year shift accepted.
            return true;
        }

        /// <summary>
        /// 'y' is accepted only in shifts; the set branches have no year case.
        /// </summary>
        private bool IsVariableSubPartSettingsFragment(string variableFragmentSubPart, out string variableName)
        {
            variableName = null;

            // Matching is exact and case-sensitive, so "D" or "dd" are rejected.
            switch (variableFragmentSubPart)
            {
                case "d":
                    variableName = "d";
                    return true;
                case "m":
                    variableName = "m";
                    return true;
                case "q":
                    variableName = "q";
                    return true;
                case "y":
                    variableName = "y";
                    return true;
                default:
                    return false;
            }
        }

        private bool IsDayInSettingsFragmentValid(int day)
        {
            // Bounds are inclusive, and the same check serves both day sets and day shifts, so 31
            // is accepted regardless of month.
            if (day < 1 || day > 31)
            {
                return false;
            }

            return true;
        }

        private bool IsMonthInSettingsFragmentValid(int month)
        {
            if (month < 1 || month > 12)
            {
                return false;
            }

            return true;
        }

        private bool IsQuarterInSettingsFragmentValid(int quarter)
        {
            if (quarter < 1 || quarter > 4)
            {
                return false;
            }

            return true;
        }

        private bool IsYearInSettingsFragmentValid(int year)
        {
            // Called only for shifts, so "y+10" passes and "y+11" fails.
            if (year < 1 || year > 10)
            {
                return false;
            }

            return true;
        }

    }
}
