/*
 * Represents one document-level JavaScript action: a dictionary with /S /JavaScript and a /JS
 * stream holding the script text. A separate name string, which PdfJavaScriptBlockCollection
 * stores as the name-tree key, sits alongside it. SourceCode writes WinAnsi bytes into the /JS
 * stream, Flate-compressing them when they exceed 32 bytes, and reads them back as text. Every
 * constructor starts from a new dictionary with an empty /JS stream, which the other constructors
 * then fill or replace.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
    public class PdfJavaScriptBlock
	{
		private PdfCosDictionary m_dictionary;
		private PdfCosString m_script;

		public PdfJavaScriptBlock()
		{
            PdfCosStream jsStream = new PdfCosStream();
            m_dictionary = new PdfCosDictionaryContainer();
            m_dictionary[PdfNames.S] = PdfNames.JavaScript;
            m_dictionary[PdfNames.JS] = jsStream;
            // The name string lives outside the dictionary, so setting Name changes nothing in it.
            m_script = new PdfCosString();
		}
		
        public PdfJavaScriptBlock(string javaScript)
		    :this()
		{
		    SourceCode = javaScript;
		}

	    /// <summary>
	    /// Builds on this(), so the wrapper is always a new dictionary. Only /JS comes from
	    /// cosContainer, and a string /JS is turned into a stream that cosContainer shares, so an
	    /// edit reaches the name tree that still holds cosContainer.
	    /// </summary>
	    internal PdfJavaScriptBlock(PdfCosDictionary cosContainer)
            : this()
		{
		    // A missing /JS gets a fresh empty stream, placed in both dictionaries.
		    PdfCosObject jsCos = cosContainer[PdfNames.JS];
		    
            if(jsCos == null)
            {
                jsCos = new PdfCosStream();
                m_dictionary[PdfNames.JS] = jsCos;
                cosContainer[PdfNames.JS] = jsCos;
                return;
            }

            PdfCosString jScript = jsCos as PdfCosString;
                
            // The text goes through SourceCode, so it gets the same WinAnsi encoding and 32-byte
            // compression rule as a new script.
            if(jScript != null)
            {
                jsCos = new PdfCosStream();
                m_dictionary[PdfNames.JS] = jsCos;
                cosContainer[PdfNames.JS] = jsCos;
                SourceCode = jScript.Value;
                return;
            }

            // Any other existing /JS object is shared as it is.
            m_dictionary[PdfNames.JS] = jsCos;
        }

        internal Core.Cos.PdfCosDictionary CosContainer
        {
            get
            {
                return m_dictionary;
            }
        }

        internal PdfCosString Script
        {
	        get 
	        { 
		        // This is the name-tree key object; the collection replaces it when it generates a
		        // name.
		        return m_script;
	        }
	        set 
	        {
                m_script = value;
	        }
        }

        public string Name
        {
	        get 
	        {
		        return m_script.Value;
    	    }
	        set 
            {
                // Null and empty both throw; otherwise the name is written into the current Script
                // string object.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Name");
                }

                m_script.Value = value;
	        }
        }

        public string SourceCode
        {
            get
            {
                string code = "";
                PdfCosStream jsCos = m_dictionary[PdfNames.JS] as PdfCosStream;
                
                byte[] data = (jsCos.DecodedStream as PdfBlockStream).ToArray();
                code = Pcl.PdfValueConverter.BytesToText(data, 0, data.Length);
                return code;
            }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Script", "script cannot be null.");
                }

                // Example: a 20-character ASCII script encodes to 20 bytes and is stored
                // uncompressed, while one of 100 characters exceeds 32 bytes and is Flate-encoded.
                byte[] buffer = Pcl.PdfWinAnsiEncoding.Instance.Encode(value);
                PdfBlockStream stream = new PdfBlockStream();
                stream.Write(buffer, 0, buffer.Length);
                buffer = null;

                PdfCosStream jsCos = m_dictionary[PdfNames.JS] as PdfCosStream;

                if (stream.Length > 32)
                {
                    stream = Pcl.StreamFilters.FlateEncode(stream);
                    jsCos[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    // Clearing /Filter matters after a longer script was stored, so that short raw
                    // bytes are not read as Flate data.
                    jsCos[PdfNames.Filter] = null;
                }
				
                jsCos.InternalStream = stream;
            }
        }
	}
}
