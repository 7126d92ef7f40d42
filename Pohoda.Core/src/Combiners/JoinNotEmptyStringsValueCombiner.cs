/*
 * Joins the non-blank string values of a multi-source binding, with the first step value passed to
 * the join as its format.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Util;
using static Velsara.Common.Extensions.EnumerableExtensions;

namespace Pohoda.Core.Combiners
{
    public class JoinNotEmptyStringsValueCombiner : GenericValueCombinerBase<string, string>
    {
        public const string CombinerName = "JoinNotEmptyStrings";

        protected override bool CanCombine(List<string> stepValues)
        {
            // At least the format value is needed; with no string steps at all, the binding does
            // nothing.
            return stepValues.Count >= 1;
        }

        protected override string Combine(List<string> stepValues)
        {
            string format = stepValues.First();

            // Only values after the format are considered, and null or whitespace-only ones are
            // dropped before the join.
            IEnumerable<string> results = stepValues.Skip(1).WhereNotNullOrWhitespace();

            return results.JoinStringsWith(format);
        }
    }
}
