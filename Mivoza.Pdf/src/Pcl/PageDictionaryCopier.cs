using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    ///<summary>
    ///<para>Copies page dictionaries together with their annotations and contents arrays.</para>
    ///</summary>
    internal class PageDictionaryCopier
    {
        public PageDictionaryCopier()
        {}

        ///<summary>
        ///<para>Creates a copy of the page dictionary with new annotations and contents arrays,
        ///so that the original data is not modified.</para>
        ///</summary>
        /// <returns>The copied page dictionary.</returns>
        internal static PdfCosDictionary CopyPage(PdfCosDictionary dictionary)
        {
            // The page dictionary is copied first, so replacing its Annots and Contents entries
            // below leaves the source page's dictionary unchanged.
            dictionary = ShallowCopy(dictionary);

            CopyAnnotations(dictionary);

            CopyContents(dictionary);

            return dictionary;
        }

        /// <summary>
        /// <para>Creates a shallow copy of a dictionary.</para>
        /// </summary>
        /// <param name="dictionary">Dictionary that should be copied.</param>
        /// <returns>The copied dictionary.</returns>
        internal static PdfCosDictionary ShallowCopy(PdfCosDictionary dictionary)
        {
            // The copy keeps the container type of the source so that callers testing for
            // PdfCosDictionaryContainer see the same type.
            PdfCosDictionary copy = dictionary is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in dictionary.EntryDictionary)
            {
                // Values are shared, not copied: nested arrays and dictionaries are still the same
                // objects as in the source.
                copy[entry.Key] = entry.Value;
            }

            return copy;
        }

        ///<summary>
        ///<para>Replaces the annotations array with a new one holding copies of the annotation dictionaries.</para>
        ///</summary>
        ///<param name="dictionary">The page dictionary.</param>
        internal static void CopyAnnotations(PdfCosDictionary dictionary)
        {
 			PdfCosArray annotations = dictionary[PdfNames.Annots] as PdfCosArray;
            if(annotations != null)
            {
 				PdfCosArray annotationsCopy = new PdfCosArray();

 				for (int i = 0; i < annotations.Length; i++)
 				{
 					// Direct annotation dictionaries are copied, so later edits to them do not
 					// reach the source page.
 					PdfCosDictionary annotation = annotations[i] as PdfCosDictionary;
 					if (annotation != null)
 					{
 						annotation = ShallowCopy(annotation);
 						annotationsCopy.Add(annotation);
 					}
 					else
 					{
 						// References are kept as they are and still resolve to shared objects.
 						// Entries that are neither dictionaries nor references are dropped.
 						PdfCosReference reference = annotations[i] as PdfCosReference;
 						if (reference != null)
 						{
 							annotationsCopy.Add(reference);
 						}
 					}
 				}
 				dictionary[PdfNames.Annots] = annotationsCopy;
        	}
        }

		///<summary>
		///<para>Replaces the contents array with a new one holding the same streams.</para>
		///</summary>
		///<param name="dictionary">The page dictionary.</param>
        internal static void CopyContents(PdfCosDictionary dictionary)
        {
        	PdfCosArray contents = dictionary[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                PdfCosArray contentsCopy = new PdfCosArray();
                // Only the array is new; the streams inside are the same objects, so changing a
                // stream's data is still visible through the source page.
                for (int i = 0; i < contents.Length; i++)
                {
                    contentsCopy.Add(contents[i]);
                    
                }
                dictionary[PdfNames.Contents] = contentsCopy;
            }
        }
    }
}
