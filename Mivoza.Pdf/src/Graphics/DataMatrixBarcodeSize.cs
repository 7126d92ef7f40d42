namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Sizes are numbered implicitly from 0 in declaration order. Square sizes take 0 to 23,
    /// smallest first, so Rows10Columns10 is 0 and Rows144Columns144 is 23. Rectangular sizes
    /// follow at 24 to 29, from Rows8Columns18 to Rows16Columns48. Inserting a member shifts every
    /// value after it, so add new sizes only at the end or with explicit values.
    /// </summary>
    public enum DataMatrixBarcodeSize 
    {
        /// <summary>
        /// Auto is -1 so that it sits outside the 0-based size indices. As a result,
        /// default(DataMatrixBarcodeSize) is Rows10Columns10, not Auto, and Auto must be assigned
        /// explicitly.
        /// </summary>
        Auto = -1,

        /// <summary>
        /// Data Matrix barcode size with 10 rows 10 columns
        /// </summary>
        Rows10Columns10 = 0, 

        /// <summary>
        /// Data Matrix barcode size with 12 rows 12 columns
        /// </summary>
        Rows12Columns12, 

        /// <summary>
        /// Data Matrix barcode size with 14 rows 14 columns
        /// </summary>
        Rows14Columns14, 

        /// <summary>
        /// Data Matrix barcode size with 16 rows 16 columns
        /// </summary>
        Rows16Columns16, 

        /// <summary>
        /// Data Matrix barcode size with 18 rows 18 columns
        /// </summary>
        Rows18Columns18, 

        /// <summary>
        /// Data Matrix barcode size with 20 rows 20 columns
        /// </summary>
        Rows20Columns20, 

        /// <summary>
        /// Data Matrix barcode size with 22 rows 22 columns
        /// </summary>
        Rows22Columns22, 

        /// <summary>
        /// Data Matrix barcode size with 24 rows 24 columns
        /// </summary>
        Rows24Columns24, 

        /// <summary>
        /// Data Matrix barcode size with 26 rows 26 columns
        /// </summary>
        Rows26Columns26, 

        /// <summary>
        /// Data Matrix barcode size with 32 rows 32 columns
        /// </summary>
        Rows32Columns32, 

        /// <summary>
        /// Data Matrix barcode size with 36 rows 36 columns
        /// </summary>
        Rows36Columns36, 

        /// <summary>
        /// Data Matrix barcode size with 40 rows 40 columns
        /// </summary>
        Rows40Columns40, 

        /// <summary>
        /// Data Matrix barcode size with 44 rows 44 columns
        /// </summary>
        Rows44Columns44, 

        /// <summary>
        /// Data Matrix barcode size with 48 rows 48 columns
        /// </summary>
        Rows48Columns48, 

        /// <summary>
        /// Data Matrix barcode size with 52 rows 52 columns
        /// </summary>
        Rows52Columns52, 

        /// <summary>
        /// Data Matrix barcode size with 64 rows 64 columns
        /// </summary>
        Rows64Columns64, 

        /// <summary>
        /// Data Matrix barcode size with 72 rows 72 columns
        /// </summary>
        Rows72Columns72, 

        /// <summary>
        /// Data Matrix barcode size with 80 rows 80 columns
        /// </summary>
        Rows80Columns80, 

        /// <summary>
        /// Data Matrix barcode size with 88 rows 88 columns
        /// </summary>
        Rows88Columns88, 

        /// <summary>
        /// Data Matrix barcode size with 96 rows 96 columns
        /// </summary>
        Rows96Columns96, 

        /// <summary>
        /// Data Matrix barcode size with 104 rows 104 columns
        /// </summary>
        Rows104Columns104, 

        /// <summary>
        /// Data Matrix barcode size with 120 rows 120 columns
        /// </summary>
        Rows120Columns120, 

        /// <summary>
        /// Data Matrix barcode size with 132 rows 132 columns
        /// </summary>
        Rows132Columns132, 

        /// <summary>
        /// Data Matrix barcode size with 144 rows 144 columns
        /// </summary>
        Rows144Columns144, 

        /// <summary>
        /// Data Matrix barcode size with 8 rows 18 columns
        /// </summary>
        Rows8Columns18, 

        /// <summary>
        /// Data Matrix barcode size with 8 rows 32 columns
        /// </summary>
        Rows8Columns32, 

        /// <summary>
        /// Data Matrix barcode size with 12 rows 26 columns
        /// </summary>
        Rows12Columns26, 

        /// <summary>
        /// Data Matrix barcode size with 12 rows 36 columns
        /// </summary>
        Rows12Columns36, 

        /// <summary>
        /// Data Matrix barcode size with 16 rows 36 columns
        /// </summary>
        Rows16Columns36, 

        /// <summary>
        /// Data Matrix barcode size with 16 rows 48 columns
        /// </summary>
        Rows16Columns48
    }
}
