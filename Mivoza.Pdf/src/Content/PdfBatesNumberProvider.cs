namespace Mivoza.Pdf.Content {
    using System.Globalization;

    /// <summary>
    /// Specifies Bates number format for redaction.
    /// </summary>
    public class PdfBatesNumberProvider
    {
        #region Fields
        private int startNumber;
        private int numberOfDigits;
        private string prefix;
        private string suffix;
        #endregion

        #region Constructors
        /// <summary>
        /// Generate instance of Bates Number Provider.
        /// </summary>
        public PdfBatesNumberProvider()
        {
            // Defaults give numbers such as 000001 with no prefix or suffix.
            this.startNumber = 1;
            this.numberOfDigits = 6;
            this.prefix = "";
            this.suffix = "";
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Bates number start value.
        /// </summary>
        public int StartNumber
        {
            get
            {
                return this.startNumber;
            }

            set
            {
                this.startNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of digits used to generate number string.
        /// </summary>
        public int NumberOfDigits
        {
            get
            {
                return this.numberOfDigits;
            }

            set
            {
                this.numberOfDigits = value;
            }
        }

        /// <summary>
        /// Gets or sets the string generated before Bates number.
        /// </summary>
        public string Prefix
        {
            get
            {
                return this.prefix;
            }

            set
            {
                // Null is stored as an empty string, so formatting never joins a null.
                this.prefix = value ?? "";
            }
        }

        /// <summary>
        /// Gets or sets the string generated after Bates number.
        /// </summary>
        public string Suffix
        {
            get
            {
                return this.suffix;
            }

            set
            {
                this.suffix = value ?? "";
            }
        }
        #endregion

        #region Methods
        internal string ToXml()
        {
            // Prefix and suffix are XML escaped before they are inserted as attribute values.
            string xml = string.Format(CultureInfo.InvariantCulture, "<Bates start=\"{0}\" ndigits=\"{1}\" prefix=\"{2}\" suffix=\"{3}\"/>", this.startNumber, this.numberOfDigits, System.Security.SecurityElement.Escape(this.prefix), System.Security.SecurityElement.Escape(this.suffix));
            return xml;
        }

        internal string FormatBatesNumber(int index)
        {
            // Index is an offset from StartNumber, and PadLeft only lengthens, so longer numbers
            // are not cut; for example start 1, index 41 and 6 digits give "000042".
            string bn = string.Format(CultureInfo.InvariantCulture, "{0}", this.startNumber + index).PadLeft(this.numberOfDigits, '0');
            string fn = this.prefix + bn + this.suffix;
            return fn;
        }
        #endregion
    }
}
