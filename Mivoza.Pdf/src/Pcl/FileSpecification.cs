/*
 * Wraps a file specification dictionary: the file name, the description and the /EF dictionary of
 * embedded files. The parameterless constructor passes a new dictionary container to the wrapping
 * constructor and then marks it /Type /Filespec. The wrapping constructor also wraps an existing
 * /EF dictionary when present. FileAttachment keeps the wrapper object and the /EF entry in step.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    class FileSpecification
    {
        private Core.Cos.PdfCosDictionary m_wrapper;
        private EmbeddedFileDictionary m_fileAttachment;

        internal FileSpecification()
            : this(new Core.Cos.PdfCosDictionaryContainer())
        {
            m_wrapper[PdfNames.Type] = PdfNames.Filespec;
        }

		internal FileSpecification(Core.Cos.PdfCosDictionary cosContainer)
		{
			m_wrapper = cosContainer;
			Core.Cos.PdfCosDictionary ef = m_wrapper[PdfNames.EF] as PdfCosDictionary;

			if (ef != null)
			{
				m_fileAttachment = new EmbeddedFileDictionary(ef);
			}
		}

		internal Core.Cos.PdfCosDictionary CosContainer
        {
            get
            {
                return m_wrapper;
            }
        }

        internal string FileName
        {
            get
            {
                // /UF is read first, and /F is used only when /UF is absent; with neither, the
                // name is an empty string.
                string name = m_wrapper.GetStringValue("/UF", null);
                    
                if (name == null)
                {
                    name = m_wrapper.GetStringValue("/F", "");
                }
                    
                return name;
            }
            set
            {
                // Null and empty values both throw ArgumentNullException.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("FileName");
                }

                // Both keys get the same text, so either lookup in the getter finds it.
                m_wrapper[PdfNames.F] = new PdfCosString(value);
                m_wrapper[PdfNames.UF] = new PdfCosString(value);
            }
        }

        internal string FileDescription
        {
            get
            {
                return m_wrapper.GetStringValue("/Desc", "");
            }
            set
            {
                // A null description writes null to /Desc instead of an empty string.
                if (value != null)
                {
                    m_wrapper[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    m_wrapper[PdfNames.Desc] = null;
                }
            }
        }

        internal EmbeddedFileDictionary FileAttachment
        {
	        get 
	        { 
		        return m_fileAttachment;
	        }
	        set 
	        {
				m_fileAttachment = value;

				// Null clears /EF; otherwise the attachment's dictionary replaces the /EF entry.
				if (m_fileAttachment != null)
				{
					m_wrapper[PdfNames.EF] = m_fileAttachment.CosContainer;
				}
				else
				{
					m_wrapper[PdfNames.EF] = null;
				}
	        }
	    }

        
    }
}
