/*
 * Orders strings case-insensitively by lower-casing both sides, then comparing with the current
 * culture.
 */
using System;
using System.Collections.Generic;
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;
using ZXing.Mobile;

namespace Pohoda.Core.Util
{
    public class IgnoreCaseStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            // For example, "apple" against "Banana" compares "apple" with "banana" and is
            // negative. Nulls pass through, and string.Compare sorts them first.
            return string.Compare(x?.ToLower(), y?.ToLower(), StringComparison.CurrentCulture);
        }
    }
}
