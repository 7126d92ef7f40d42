namespace Pohoda.Core.Print
{
    /// <summary>
    /// List item used in list of number of printed characters on one row.
    /// </summary>
    public class NumberOfPrintedCharsOnRowListItem
    {
        /// <summary>
        /// Number of printed characters.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Same as Count, used to display item.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Constructor of item.
        /// </summary>
        /// <param name="count">Number of printed characters on one row.</param>
        public NumberOfPrintedCharsOnRowListItem(int count)
        {
            Count = count;
            // Value is fixed at construction, so setting Count later leaves the displayed text
            // unchanged.
            Value = count.ToString();
        }

        /// <summary>
        /// Gets string representation of item.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }
    }
}
