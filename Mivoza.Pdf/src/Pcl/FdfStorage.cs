/*
 * Reads an FDF stream into a flat list of field settings plus the string under the FDF
 * dictionary's /F key. LoadFrom records the file name and runs Create. Create opens the stream
 * with PdfFileReader, rebuilds cross-references when they cannot be read, and loads the catalog.
 * If an /FDF dictionary has a /Fields array, Create walks that array. ReadFields descends /Kids
 * arrays depth-first, builds dotted names from each /T, and adds one FdfFieldSettings per leaf in
 * array order.
 */
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    internal class FdfStorage
    {
        private string _filePath;
        private FdfFieldSettingsCollection _fieldSettings;
        /// <summary>
        /// Set only by Create. It stays null when the stream has no /FDF dictionary.
        /// </summary>
        private string _content;

        protected FdfStorage()
        {
            _filePath = "";
            _fieldSettings = new FdfFieldSettingsCollection();
        }

        internal string FileName
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
            }
        }

        public FdfFieldSettingsCollection Fields
        {
            get
            {
                return _fieldSettings;
            }
        }

        internal string Content
        {
            get
            {
                return _content;
            }
        }

        internal static FdfStorage LoadFrom(Stream stream)
        {
            // An empty file name means Create leaves the stream open.
            return LoadFrom("", stream);
        }
        internal static FdfStorage LoadFrom(string fileName, Stream stream)
        {
            FdfStorage fdfStorage = new FdfStorage();
            fdfStorage.FileName = fileName;

            try
            {
                fdfStorage.Create(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileName != null)
                {
                    fdfStorage.Close();
                }
            }
            return fdfStorage;
        }
        internal void Close()
        {
        }
        private void Create(Stream stream)
        {
            long streamOffset = stream.Position;

            PdfFileReader reader = new PdfFileReader(stream);
            // When the cross-reference table cannot be read, it is rebuilt by scanning from offset
            // 0.
            if (!reader.ReadCrossReferences())
            {
                reader.RebuildCrossReferences(0);
            }
            reader.LoadWholeCatalog();

            PdfCosDictionary fdfTrailer = reader.Catalog[PdfNames.FDF] as PdfCosDictionary;
            if (fdfTrailer != null)
            {
                PdfCosArray fieldsArray = fdfTrailer[PdfNames.Fields] as PdfCosArray;
                if (fieldsArray != null)
                {
                    ReadFields(fieldsArray, "", _fieldSettings);
                }

                // Uses the string under /F, or an empty string when the key is missing.
                _content = fdfTrailer.GetKeyValueAsString("/F", "");
            }

            // Any file name other than the empty string, including null, makes the storage dispose
            // the stream after reading.
            if (_filePath != "")
            {
                stream.Dispose();
            }
        }
        /// <summary>
        /// Starts the walk with an empty ancestor path.
        /// </summary>
        internal void ReadFields(PdfCosArray fieldsArray, string parentName, FdfFieldSettingsCollection fieldSettings)
        {
            ReadFields(fieldsArray, parentName, fieldSettings, new List<PdfCosDictionary>());
        }
        /// <summary>
        /// Compares by reference, so two distinct dictionaries with equal contents are both
        /// visited.
        /// </summary>
        private static bool ContainsReference(List<PdfCosDictionary> dictionaries, PdfCosDictionary dictionary)
        {
            foreach (PdfCosDictionary item in dictionaries)
            {
                if (ReferenceEquals(item, dictionary))
                {
                    return true;
                }
            }
            return false;
        }
        private void ReadFields(PdfCosArray fieldsArray, string parentName, FdfFieldSettingsCollection fieldSettings, List<PdfCosDictionary> ancestors)
        {
            for (int i = 0; i < fieldsArray.Length; i++)
            {
                PdfCosDictionary fieldDictionary = fieldsArray[i] as PdfCosDictionary;
                // Skips entries that are not dictionaries, and any dictionary already on the
                // current path, so /Kids that point back to an ancestor do not recurse endlessly.
                // The check covers only the path, so the same dictionary reached through two
                // separate branches is read twice.
                if (fieldDictionary == null || ContainsReference(ancestors, fieldDictionary))
                {
                    continue;
                }
                string fieldName = fieldDictionary.GetKeyValueAsString("/T", "");

                // Names are joined with dots. For example, parent "a" and kid "b" give "a.b", and
                // a kid with no /T gives "a.".
                if (parentName != "")
                {
                    fieldName = parentName + "." + fieldName;
                }

                PdfCosArray kidsArray = fieldDictionary[PdfNames.Kids] as PdfCosArray;

                // A /Kids array that is empty or missing makes the entry a leaf.
                bool fieldHasKids = kidsArray != null && kidsArray.Length > 0;

                if (fieldHasKids)
                {
                    // Push, recurse, then pop, so the ancestors list always matches the path from
                    // the top array to the current entry.
                    ancestors.Add(fieldDictionary);
                    ReadFields(kidsArray, fieldName, fieldSettings, ancestors);
                    ancestors.RemoveAt(ancestors.Count - 1);
                }
                else
                {
                    FdfFieldSettings fdfFieldSettings = new FdfFieldSettings();
                    fdfFieldSettings.FullName = fieldName;

                    // An array /V stores each element's ToString in Values. Otherwise /V is read
                    // as a string into Value, with an empty string when missing.
                    PdfCosArray valuesArray = fieldDictionary[PdfNames.V] as PdfCosArray;
                    if (valuesArray != null)
                    {
                        fdfFieldSettings.Values = new string[valuesArray.Length];
                        for (int j = 0; j < valuesArray.Length; j++)
                        {
                            fdfFieldSettings.Values[j] = valuesArray[j].ToString();
                        }
                    }
                    else
                    {
                        fdfFieldSettings.Value = fieldDictionary.GetKeyValueAsString(PdfNames.V, "");
                    }

                    // Each flag number is cast to long, and long.MaxValue is stored when the key
                    // is absent.
                    fdfFieldSettings.FieldFlags = (long)fieldDictionary.GetKeyValueAsNumber("/Ff", long.MaxValue);
                    fdfFieldSettings.SetFieldFlags = (long)fieldDictionary.GetKeyValueAsNumber("/SetFf", long.MaxValue);
                    fdfFieldSettings.ClearFieldFlags = (long)fieldDictionary.GetKeyValueAsNumber("/ClrFf", long.MaxValue);
                    fdfFieldSettings.AnnotationFlags = (long)fieldDictionary.GetKeyValueAsNumber("/F", long.MaxValue);
                    fdfFieldSettings.SetAnnotationFlags = (long)fieldDictionary.GetKeyValueAsNumber("/SetF", long.MaxValue);
                    fdfFieldSettings.ClearAnnotationFlags = (long)fieldDictionary.GetKeyValueAsNumber("/ClrF", long.MaxValue);

                    fieldSettings.Add(fdfFieldSettings);
                }
            }
        }
    }
}
