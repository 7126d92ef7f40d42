namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Values are explicit, 0 to 33, grouped by column count and then by ascending rows. One column
    /// takes 0 to 5, two columns 6 to 12, three columns 13 to 22, and four columns 23 to 33. For
    /// example, Rows6Columns3 is 13 because it is the first three-column size. The row steps are
    /// uneven and differ per column group, so a size cannot be computed from rows and columns; look
    /// it up by name.
    /// </summary>
    public enum Pdf417MicroBarcodeSize 
    {
        /// <summary>
        /// Auto is -1 so it stays outside the 0-based size indices. default(Pdf417MicroBarcodeSize)
        /// is therefore Rows11Columns1, not Auto; callers wanting automatic sizing must set Auto
        /// explicitly.
        /// </summary>
        Auto = -1, 

        /// <summary>
        /// Micro PDF417 barcode size 11 rows 1 column.
        /// </summary>
        Rows11Columns1 = 0, 

        /// <summary>
        /// Micro PDF417 barcode size 14 rows 1 column.
        /// </summary>
        Rows14Columns1 = 1, 

        /// <summary>
        /// Micro PDF417 barcode size 17 rows 1 column.
        /// </summary>
        Rows17Columns1 = 2, 

        /// <summary>
        /// Micro PDF417 barcode size 20 rows 1 column.
        /// </summary>
        Rows20Columns1 = 3, 

        /// <summary>
        /// Micro PDF417 barcode size 24 rows 1 column.
        /// </summary>
        Rows24Columns1 = 4, 

        /// <summary>
        /// Micro PDF417 barcode size 28 rows 1 column.
        /// </summary>
        Rows28Columns1 = 5, 

        /// <summary>
        /// Micro PDF417 barcode size 8 rows 2 columns.
        /// </summary>
        Rows8Columns2 = 6, 

        /// <summary>
        /// Micro PDF417 barcode size 11 rows 2 columns.
        /// </summary>
        Rows11Columns2 = 7, 

        /// <summary>
        /// Micro PDF417 barcode size 14 rows 2 columns.
        /// </summary>
        Rows14Columns2 = 8, 

        /// <summary>
        /// Micro PDF417 barcode size 17 rows 2 columns.
        /// </summary>
        Rows17Columns2 = 9, 

        /// <summary>
        /// Micro PDF417 barcode size 20 rows 2 columns.
        /// </summary>
        Rows20Columns2 = 10, 

        /// <summary>
        /// Micro PDF417 barcode size 23 rows 2 columns.
        /// </summary>
        Rows23Columns2 = 11, 

        /// <summary>
        /// Micro PDF417 barcode size 26 rows 2 columns.
        /// </summary>
        Rows26Columns2 = 12, 

        /// <summary>
        /// Micro PDF417 barcode size 6 rows 3 columns.
        /// </summary>
        Rows6Columns3 = 13, 

        /// <summary>
        /// Micro PDF417 barcode size 8 rows 3 columns.
        /// </summary>
        Rows8Columns3 = 14, 

        /// <summary>
        /// Micro PDF417 barcode size 10 rows 3 columns.
        /// </summary>
        Rows10Columns3 = 15, 

        /// <summary>
        /// Micro PDF417 barcode size 12 rows 3 columns.
        /// </summary>
        Rows12Columns3 = 16, 

        /// <summary>
        /// Micro PDF417 barcode size 15 rows 3 columns.
        /// </summary>
        Rows15Columns3 = 17, 

        /// <summary>
        /// Micro PDF417 barcode size 20 rows 3 columns.
        /// </summary>
        Rows20Columns3 = 18, 

        /// <summary>
        /// Micro PDF417 barcode size 26 rows 3 columns.
        /// </summary>
        Rows26Columns3 = 19, 

        /// <summary>
        /// Micro PDF417 barcode size 32 rows 3 columns.
        /// </summary>
        Rows32Columns3 = 20, 

        /// <summary>
        /// Micro PDF417 barcode size 38 rows 3 columns.
        /// </summary>
        Rows38Columns3 = 21, 

        /// <summary>
        /// Micro PDF417 barcode size 44 rows 3 columns.
        /// </summary>
        Rows44Columns3 = 22, 

        /// <summary>
        /// Micro PDF417 barcode size 4 rows 4 columns.
        /// </summary>
        Rows4Columns4 = 23, 

        /// <summary>
        /// Micro PDF417 barcode size 6 rows 4 columns.
        /// </summary>
        Rows6Columns4 = 24, 

        /// <summary>
        /// Micro PDF417 barcode size 8 rows 4 columns.
        /// </summary>
        Rows8Columns4 = 25, 

        /// <summary>
        /// Micro PDF417 barcode size 10 rows 4 columns.
        /// </summary>
        Rows10Columns4 = 26, 

        /// <summary>
        /// Micro PDF417 barcode size 12 rows 4 columns.
        /// </summary>
        Rows12Columns4 = 27, 

        /// <summary>
        /// Micro PDF417 barcode size 15 rows 4 columns.
        /// </summary>
        Rows15Columns4 = 28, 

        /// <summary>
        /// Micro PDF417 barcode size 20 rows 4 columns.
        /// </summary>
        Rows20Columns4 = 29, 

        /// <summary>
        /// Micro PDF417 barcode size 26 rows 4 columns.
        /// </summary>
        Rows26Columns4 = 30, 

        /// <summary>
        /// Micro PDF417 barcode size 32 rows 4 columns.
        /// </summary>
        Rows32Columns4 = 31, 

        /// <summary>
        /// Micro PDF417 barcode size 38 rows 4 columns.
        /// </summary>
        Rows38Columns4 = 32, 

        /// <summary>
        /// Micro PDF417 barcode size 44 rows 4 columns.
        /// </summary>
        Rows44Columns4 = 33, 
    }
}
