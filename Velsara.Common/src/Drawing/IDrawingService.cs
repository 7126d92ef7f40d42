namespace Velsara.Common.Drawing
{
    /// <summary>
    /// Image operations on encoded bitmaps (e.g. PNG bytes).
    /// </summary>
    public interface IDrawingService
    {
        byte[] Resize(byte[] bitmap, int height, int width);

        byte[] DrawWithBottomTextToPng(byte[] bitmap, string text, int textSize);

        byte[] DrawIntoAnotherImageToPng(byte[] insertedBitmap, byte[] baseBitmap, float innerBitmapCoordinateCoefficient = 0f);
    }
}
