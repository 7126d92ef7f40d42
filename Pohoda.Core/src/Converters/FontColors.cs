using System.Drawing;
using Pohoda.Core.Constants;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// Font colours of texts that can show an error: the usual dark text colour, or the red that
    /// the lists use for overdue and expired values.
    /// </summary>
    public static class FontColors
    {
        public static readonly Color NormalColor = Colors.GeneralBlackColor;

        public static readonly Color ErrorColor = Colors.DocumentPrice.ByPaymentStatus.Overdue;
    }
}
