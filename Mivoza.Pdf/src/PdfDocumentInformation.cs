using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
	/// <summary>
	/// Wraps the document information dictionary. A missing text entry reads as an empty string.
	/// </summary>
	public class PdfDocumentInformation
    {
        private PdfCosDictionaryContainer m_wrapper;

        /// <summary>
        /// Only the public constructor fills in creator, producer and dates; wrapping an existing
        /// dictionary leaves it as it is.
        /// </summary>
        public PdfDocumentInformation()
            : this(new PdfCosDictionaryContainer())
        {
            Creator = "Mivoza.Pdf (http://www.pdfproducer.example)";
            Producer = "Mivoza.Pdf (http://www.pdfproducer.example)";
            CreationDate = DateTime.Now;
            ModifyDate = DateTime.Now;
        }

        internal PdfDocumentInformation(PdfCosDictionaryContainer cosContainer)
		{
            m_wrapper = cosContainer;
		}

        internal PdfCosDictionaryContainer CosContainer
        {
            get
            {
                return m_wrapper;
            }
        }

        public PdfCosDictionary CosDictionary
        {
            get
            {
                return m_wrapper;
            }
        }


        public string Title
        {
            get
            {
                return m_wrapper.GetStringValue("/Title", "");
            }

            set
            {
                SetCosValue(PdfNames.Title, value);
            }
        }

        public string Author
        {
            get
            {
                return m_wrapper.GetStringValue("/Author", "");
            }

            set
            {
                SetCosValue(PdfNames.Author, value);
            }
        }

        public string Subject
        {
            get
            {
                return m_wrapper.GetStringValue("/Subject", "");
            }

            set
            {
                SetCosValue(PdfNames.Subject, value);
            }
        }

        public string Keywords
        {
            get
            {
                return m_wrapper.GetStringValue("/Keywords", "");
            }

            set
            {
                SetCosValue(PdfNames.Keywords, value);
            }
        }

        public string Creator
        {
            get
            {
                return m_wrapper.GetStringValue("/Creator", "");
            }

            set
            {
                SetCosValue(PdfNames.Creator, value);
            }
        }

        public string Producer
        {
            get
            {
                return m_wrapper.GetStringValue("/Producer", "");
            }
            set
            {
                SetCosValue(PdfNames.Producer, value);
            }
        }

        /// <summary>
        /// A missing or empty /CreationDate reads as DateTime.MinValue, and setting MinValue
        /// removes the entry, so the two round-trip.
        /// </summary>
        public DateTime CreationDate
        {
	        get 
	        { 
		        string dateText = m_wrapper.GetStringValue("/CreationDate", "");

                if (dateText.Length == 0)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return Pcl.PdfValueConverter.ParsePdfDate(dateText);
                }
	        }
	        set 
	        {
                // MinValue is the marker for "no date" and is never written as a date string.
                string date = (value == DateTime.MinValue) ? null : Pcl.PdfValueConverter.ToPdfDate(value);
                SetCosValue(PdfNames.CreationDate, date);
	        }
        }

        public DateTime ModifyDate
        {
            get
            {
                string dateText = m_wrapper.GetStringValue("/ModDate", "");

                if (dateText.Length == 0)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return Pcl.PdfValueConverter.ParsePdfDate(dateText);
                }
            }
            set
            {
                string date = (value == DateTime.MinValue) ? null : Pcl.PdfValueConverter.ToPdfDate(value);
                SetCosValue(PdfNames.ModDate, date);
            }
        }

        /// <summary>
        /// A null value removes the key instead of storing an empty string.
        /// </summary>
        private void SetCosValue(PdfCosName key, string value)
        {
            if (value == null)
            {
                m_wrapper[key] = null;
            }
            else
            {
                m_wrapper[key] = new PdfCosString(value);
            }
        }
	}
}
