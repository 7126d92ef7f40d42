/*
 * Supplies the column geometry for the item table of documents issued without VAT, on top of
 * PdfInvoiceItemTable. The constructor copies this class's constant X positions and widths into
 * the base class's column properties. VisibleCol tells the base which columns are shown, and the
 * drawing of the table itself is left to the base class.
 */
using Velsara.Pdf.Constants;

namespace Velsara.Pdf.PDF
{
    /// <summary>
    /// Icluding neplatci DPH.
    /// </summary>
    public abstract class PdfInvoiceItemTableNeplatce : PdfInvoiceItemTable
    {
        #region Columns data constants

        /// <summary>
        /// These are the column start positions and widths handed to the base class as small
        /// fractional values. The X values mostly increase from the name column (0.07) to the VAT
        /// column (0.975).
        /// </summary>
        private const float ConsTnazevColumnX = 0.07f;

        private const float ConsTnazevColumnWidth = 0.499f;

        private const float ConsTcountColumn1X = 0.569f;

        private const float ConsTcountColumn1Width = 0.076f;

        private const float ConsTcountColumn2X = 0.6502f;

        private const float ConsTjCenaColumn1X = 0.68f;

        private const float ConsTjCenaColumn1Width = 0.09f;

        private const float ConsTslevaColumnX = 0.784f;

        private const float ConsTslevaColumnWidth = 0.06f;

        private const float ConsTcenaColumnX = 0.844f;

        private const float ConsTcenaColumnWidth = 0.085f;

        private const float ConsTdphPercColumnX = 0.92899996f;

        private const float ConsTdphPercColumnWidth = 0.046f;

        private const float ConsTdphColumnX = 0.97499996f;

        private const float ConsTdphColumnWidth = 0.11f;

        private const float ConsTcelkemColumnX = 0.84f;

        private const float ConsTcelkemColumnWidth = 0.09f;

        #endregion Columns data constants

        #region VisibleColumn

        /// <summary>
        /// The field starts as an eight-element array in which the first four entries and the last
        /// one are true and entries 4 to 6 are false, so this getter normally returns that array.
        /// Only when _columns is null does it build and cache nine true entries.
        /// </summary>
        protected override bool[] VisibleCol
        {
            get
            {
                if (_columns == null)
                {
                    _columns = new bool[9];
                    for (var i = 0; i < 9; i++)
                    {
                        _columns[i] = true;
                    }

                    return _columns;
                }
                return _columns;
            }
        }
        private bool[] _columns = { true, true, true, true, false, false, false, true };

        #endregion VisibleColumn

        /// <summary>
        /// The constructor passes false as the base constructor's last argument. Its body runs
        /// after the base constructor, so any column values the base set are replaced by this
        /// class's constants.
        /// </summary>
        protected PdfInvoiceItemTableNeplatce(float relativePositionY, PdfInvoice document, int offset, bool firstTable, LanguageTypeEnum language)
            : base(relativePositionY, document, offset, firstTable, language, false)
        {
            NazevColumnX = ConsTnazevColumnX;
            NazevColumnWidth = ConsTnazevColumnWidth;

            CountColumn1X = ConsTcountColumn1X;
            CountColumn1Width = ConsTcountColumn1Width;

            CountColumn2X = ConsTcountColumn2X;

            JCenaColumn1X = ConsTjCenaColumn1X;
            JCenaColumn1Width = ConsTjCenaColumn1Width;

            SlevaColumnX = ConsTslevaColumnX;
            SlevaColumnWidth = ConsTslevaColumnWidth;

            CenaColumnX = ConsTcenaColumnX;
            CenaColumnWidth = ConsTcenaColumnWidth;

            DphPercColumnX = ConsTdphPercColumnX;
            DphPercColumnWidth = ConsTdphPercColumnWidth;

            DphColumnX = ConsTdphColumnX;
            DphColumnWidth = ConsTdphColumnWidth;

            CelkemColumnX = ConsTcelkemColumnX;
            CelkemColumnWidth = ConsTcelkemColumnWidth;
        }
    }
}
