using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// A file used by a rich media annotation, kept as an embedded file specification.
    /// </summary>
    public class PdfRichMediaAsset
    {
        private readonly FileSpecification fileSpecification;

        /// <summary>
        /// Initializes a new asset holding the given data.
        /// </summary>
        public PdfRichMediaAsset(string name, byte[] data)
        {
            AssetName = name;
            fileSpecification = new FileSpecification();
            fileSpecification.FileName = name;
            fileSpecification.FileAttachment = new EmbeddedFileDictionary();
            fileSpecification.FileAttachment.EmbeddedFile = new EmbeddedFileStream();
            fileSpecification.FileAttachment.EmbeddedFile.FileData = data;
        }

        internal PdfRichMediaAsset(string name, PdfCosDictionary fileSpecificationDictionary)
        {
            AssetName = name;
            fileSpecification = new FileSpecification(fileSpecificationDictionary);
        }

        /// <summary>
        /// Gets or sets the asset name.
        /// </summary>
        public string AssetName { get; set; }

        /// <summary>
        /// The file specification of the asset.
        /// </summary>
        internal FileSpecification FileSpecification
        {
            get { return fileSpecification; }
        }
    }
}
