using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Edits the operators of a page's drawing-layer content stream.
    /// </summary>
    internal static class ContentStreamEditor
    {
        private static readonly Regex GraphicStateOperator = new Regex(@"/[^\s/\[\]()<>{}%]+\s+gs\b");

        /// <summary>
        /// Removes the "/Name gs" operators, so the graphics state parameter dictionaries do not
        /// change how a signature's text is shown.
        /// </summary>
        internal static void DisableExtGStateOperationsForTextSignature(Stream stream)
        {
            stream.Position = 0;
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            string content = Encoding.Latin1.GetString(buffer.ToArray());
            string edited = GraphicStateOperator.Replace(content, " ");
            stream.Position = 0;
            stream.SetLength(0);
            byte[] bytes = Encoding.Latin1.GetBytes(edited);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Empties the drawing layer: with no painting left, its state operators have no effect.
        /// </summary>
        internal static void RemoveAllDisplayOperations(Stream stream)
        {
            stream.Position = 0;
            stream.SetLength(0);
        }

        /// <summary>
        /// Starts the drawing layer with the transformation that maps the page box, turned by the
        /// page rotation, to the drawing coordinate space (origin at the top left, y downwards).
        /// </summary>
        internal static void AdjustPageContentStreamToNewRotation(Stream stream, double llx, double lly, double urx, double ury, int rotation)
        {
            stream.Position = 0;
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            stream.Position = 0;
            stream.SetLength(0);
            ContentOperatorWriter.WritePageRotation(stream, llx, lly, urx, ury, rotation);
            buffer.Position = 0;
            buffer.CopyTo(stream);
        }
    }
}
