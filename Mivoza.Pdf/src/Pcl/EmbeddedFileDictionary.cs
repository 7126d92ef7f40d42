/*
 * Wraps an embedded-file dictionary and keeps a typed EmbeddedFileStream in step with the stream
 * stored under its /F key. Loading an existing dictionary wraps /F only when it is a stream.
 * Assigning EmbeddedFile writes the new stream's container back to /F, or writes null when
 * cleared, so the object and the dictionary agree.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    class EmbeddedFileDictionary
	{
        private Core.Cos.PdfCosDictionary m_wrapper;
        private EmbeddedFileStream m_fileAttachment;

        internal EmbeddedFileDictionary()
        {
			m_wrapper = new Core.Cos.PdfCosDictionary();
        }

		internal EmbeddedFileDictionary(Core.Cos.PdfCosDictionary cosContainer)
		{
			// wrapper = embeddedFile
			m_wrapper = cosContainer;
			// A missing /F, or one that is not a stream, leaves EmbeddedFile null.
			Core.Cos.PdfCosStream cosStream = m_wrapper[PdfNames.F] as PdfCosStream;

			if (cosStream != null)
			{
				m_fileAttachment = new EmbeddedFileStream(cosStream);
			}
		}

		internal Core.Cos.PdfCosDictionary CosContainer
        {
            get
            {
                return m_wrapper;
            }
        }

        internal EmbeddedFileStream EmbeddedFile
        {
	        get 
	        { 
		        return m_fileAttachment;
	        }
	        set 
	        {
                m_fileAttachment = value;

                if (m_fileAttachment != null)
                {
                    m_wrapper[PdfNames.F] = m_fileAttachment.CosContainer;
                }
                else
                {
                    m_wrapper[PdfNames.F] = null;
                }
	        }
        }
        
    }
}
