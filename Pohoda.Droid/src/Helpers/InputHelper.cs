/*
 * Exposes shared, preallocated input filter arrays for numeric EditText fields, one per value
 * range. Each property returns the same array instance every time, so all fields using a range
 * share one DecimalInputFilter.
 */
using Android.Text;

namespace Pohoda.Droid.Helpers
{
    public class InputHelper
    {
        private static readonly IInputFilter[] inputFilter = new[] { new InputFilters.DecimalInputFilter(-999999999999999999.9999999999m, 999999999999999999.9999999999m) };
        public static IInputFilter[] InputFilter => inputFilter;

        private static readonly IInputFilter[] inputFilterPrice = new[] { new InputFilters.DecimalInputFilter(-922337203685477.5808m, 922337203685477.5807m) };
        public static IInputFilter[] InputFilterPrice => inputFilterPrice;

        /// <summary>
        /// The minimum is negative, so DecimalInputFilter accepts a leading minus sign. Its range
        /// check is inclusive at both ends.
        /// </summary>
        private static readonly IInputFilter[] inputFilterPLU = new[] { new InputFilters.DecimalInputFilter(-99999, 999999) };
        public static IInputFilter[] InputFilterPLU => inputFilterPLU;

    }
}
