/*
 * Wraps a PDF document information dictionary and exposes its text entries as strings and its
 * creation and modification dates as DateTime values. Every getter reads through GetStringValue
 * with an empty-string default, and every setter goes through SetCosValue, which either stores a
 * new PdfCosString or removes the key when given null. Dates are converted to and from PDF date
 * text by PdfValueConverter, with DateTime.MinValue standing for an absent date in both
 * directions.
 */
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
        /// <summary>
        /// This is the only backing store, and CosContainer and CosDictionary both return this same
        /// object, so an edit made through either is seen by every property.
        /// </summary>
        private PdfCosDictionaryContainer m_dictionary;

        /// <summary>
        /// Only the public constructor fills in creator, producer and dates; wrapping an existing
        /// dictionary leaves it as it is.
        /// </summary>
        public PdfDocumentInformation()
            : this(new PdfCosDictionaryContainer())
        {
            // These setters run after the chained constructor has stored the new container, so the
            // defaults are written into it.
            Creator = "Mivoza.Pdf (http://www.pdfproducer.example)";
            Producer = "Mivoza.Pdf (http://www.pdfproducer.example)";
            // CreationDate and ModifyDate each call DateTime.Now separately, so the two stored
            // values can differ slightly.
            CreationDate = DateTime.Now;
            ModifyDate = DateTime.Now;
        }

        /// <summary>
        /// cosContainer must not be null, because every property dereferences it.
        /// </summary>
        internal PdfDocumentInformation(PdfCosDictionaryContainer cosContainer)
		{
            m_dictionary = cosContainer;
		}

        internal PdfCosDictionaryContainer CosContainer
        {
            get
            {
                return m_dictionary;
            }
        }

        /// <summary>
        /// Returns the same object as CosContainer, typed as the base dictionary for public
        /// callers.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return m_dictionary;
            }
        }


        public string Title
        {
            get
            {
                // Getters look keys up by literal text while setters use PdfNames constants, so
                // the two must name the same key for a value to round-trip.
                return m_dictionary.GetStringValue("/Title", "");
            }

            set
            {
                // Setting null removes /Title, after which Title reads as an empty string again.
                SetCosValue(PdfNames.Title, value);
            }
        }

        public string Author
        {
            get
            {
                return m_dictionary.GetStringValue("/Author", "");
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
                return m_dictionary.GetStringValue("/Subject", "");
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
                return m_dictionary.GetStringValue("/Keywords", "");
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
                return m_dictionary.GetStringValue("/Creator", "");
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
                return m_dictionary.GetStringValue("/Producer", "");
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
		        string dateText = m_dictionary.GetStringValue("/CreationDate", "");

                if (dateText.Length == 0)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    // Any non-empty text, even whitespace, is passed to the parser instead of
                    // yielding MinValue.
                    return Pcl.PdfValueConverter.ParsePdfDate(dateText);
                }
	        }
	        set 
	        {
                // MinValue is the marker for "no date" and is never written as a date string.
                string date = (value == DateTime.MinValue) ? null : Pcl.PdfValueConverter.ToPdfDate(value);
                // A null date here deletes /CreationDate through SetCosValue.
                SetCosValue(PdfNames.CreationDate, date);
	        }
        }

        public DateTime ModifyDate
        {
            get
            {
                // This follows the same rule as CreationDate: a missing or empty /ModDate reads as
                // MinValue.
                string dateText = m_dictionary.GetStringValue("/ModDate", "");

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
                // Setting MinValue removes /ModDate instead of writing a date string.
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
                m_dictionary[key] = null;
            }
            else
            {
                // Each set creates a new string object, so an earlier PdfCosString that was held
                // elsewhere is left unchanged.
                m_dictionary[key] = new PdfCosString(value);
            }
        }
	}
}
