using System;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents list item.
    /// </summary>
    public class PdfListItem
    {
        /// <summary>
        /// Name is the display text and value is the export value. Each is written to Opt as a
        /// [value, name] pair.
        /// </summary>
        string name;
        string value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfListItem"/> class.
        /// </summary>
        /// <param name="name">The name of the <see cref="PdfListItem"/>.</param>
        /// <param name="value">The value of the <see cref="PdfListItem"/>.</param>
        public PdfListItem(string name, string value)
        {
            // A null value is rejected here, but an empty one is accepted. The Value setter
            // rejects both.
            if (value == null)
            {
                throw new ArgumentNullException("Value cannot be null.");
            }
            // A null name is stored as an empty string, so Name never returns null.
            this.name = name == null ? "" : name;
            this.value = value;
        }

        internal static PdfListItem Create(string name, string value)
        {
            return new PdfListItem(name, value);
        }

        /// <summary>
        /// Gets or sets the name of <see cref="PdfListItem"/>.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value == null ? "" : value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="PdfListItem"/>.
        /// </summary>
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // Empty strings are rejected here too, unlike in the constructor.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Value", "Value cannot be null or empty.");
                }
                this.value = value;
            }
        }
    }
}
