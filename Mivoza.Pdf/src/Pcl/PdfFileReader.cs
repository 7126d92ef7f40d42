/*
 * Loads a PDF from a stream copied whole into memory. ReadCrossReferences follows startxref and
 * the /Prev chain, or RebuildCrossReferences scans for object headers, to fill the XrefEntry table
 * and the trailer; SetUpSecurity then hands the parser a security handler so later parses decrypt.
 * The Load methods pull document parts on demand: Resolve loads one reference through LoadObject,
 * which parses at an offset or from an object stream and caches the result in the entry, and
 * ResolveAll replaces every reference in a subtree. Pages are flattened once into a list with
 * inherited attributes copied down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Reads a PDF file: the header, the cross-reference sections (tables or streams) with their
    /// trailers, and the objects they locate. Loaded objects have their references replaced by
    /// the objects themselves, so the document model works on plain object graphs.
    /// </summary>
    internal class PdfFileReader
    {
        /// <summary>
        /// The lookbehind stops a match from starting inside a longer number, so in "112 0 obj"
        /// only 112 is taken, never 12.
        /// </summary>
        private static readonly Regex ObjectHeader = new Regex(@"(?<![0-9])(\d+)\s+(\d+)\s+obj\b");

        private readonly PdfBlockStream data;

        private readonly CosObjectParser parser;

        /// <summary>
        /// One 1 MiB scratch buffer handed to every parser call.
        /// </summary>
        private readonly byte[] buffer = new byte[1 << 20];

        /// <summary>
        /// Indexed by object number; a null slot means free or unknown. For 'n' entries
        /// ObjectNumber holds the byte offset of the object; for 'c' entries it holds the object
        /// stream's number and Generation the index within that stream.
        /// </summary>
        private XrefEntry[] table = new XrefEntry[0];

        /// <summary>
        /// The newest trailer, from the section startxref points to; /Root, /Info, /Encrypt and /ID
        /// are read from it.
        /// </summary>
        private PdfCosDictionary trailer;

        private long startxref;

        private bool xrefStream;

        private PdfSecurityHandler securityHandler;

        private PdfCatalogDictionary catalog;

        private PdfCosDictionaryContainer information;

        private List<PdfCosDictionary> pages;

        /// <summary>
        /// Kept when the header has no %PDF-d.d marker.
        /// </summary>
        private string version = "1.4";

        /// <summary>
        /// Parsed objects of each object stream, keyed by the stream's object number, in header
        /// order.
        /// </summary>
        private readonly Dictionary<long, List<PdfCosObject>> objectStreams = new Dictionary<long, List<PdfCosObject>>();

        internal PdfFileReader(Stream stream)
        {
            // The input is read to its end here and not touched again; Position is rewound so the
            // parser starts at byte 0.
            data = new PdfBlockStream();
            stream.CopyTo(data);
            data.Position = 0;
            parser = new CosObjectParser(data);
        }

        /// <summary>
        /// The cross-reference table, indexed by object number.
        /// </summary>
        internal XrefEntry[] XrefTable
        {
            get
            {
                return table;
            }
        }

        /// <summary>
        /// The next free object number.
        /// </summary>
        internal long NextObjectNumber
        {
            get
            {
                // BuildTable sizes the table to the highest object number plus one, so this is one
                // past the last number in use.
                return table.Length;
            }
        }

        /// <summary>
        /// Offset of the last cross-reference section.
        /// </summary>
        internal long StartXref
        {
            get
            {
                return startxref;
            }
        }

        /// <summary>
        /// True when the last cross-reference section is a stream.
        /// </summary>
        internal bool IsXrefStream
        {
            get
            {
                return xrefStream;
            }
        }

        /// <summary>
        /// The PDF version of the file ("1.7").
        /// </summary>
        internal string Version
        {
            get
            {
                return version;
            }
        }

        internal PdfCatalogDictionary Catalog
        {
            get
            {
                return catalog;
            }
        }

        internal PdfCosDictionaryContainer Information
        {
            get
            {
                return information;
            }
        }

        internal PdfSecurityHandler SecurityHandler
        {
            get
            {
                return securityHandler;
            }
        }

        /// <summary>
        /// The catalog's /AcroForm dictionary, or null.
        /// </summary>
        internal PdfCosDictionary AcroForm
        {
            get
            {
                return catalog == null ? null : Resolve(catalog[PdfNames.AcroForm]) as PdfCosDictionary;
            }
        }

        /// <summary>
        /// The catalog's /OCProperties dictionary, or null.
        /// </summary>
        internal PdfCosDictionary OptionalContentProperties
        {
            get
            {
                return catalog == null ? null : Resolve(catalog[PdfNames.OCProperties]) as PdfCosDictionary;
            }
        }

        /// <summary>
        /// The leaf pages in order.
        /// </summary>
        internal List<PdfCosDictionary> Pages
        {
            get
            {
                // Built on first access and reused afterwards.
                LoadPages();
                return pages;
            }
        }

        internal int PageCount
        {
            get
            {
                return Pages.Count;
            }
        }

        /// <summary>
        /// Reads the header, the startxref offset and every cross-reference section with its
        /// trailer; false when the file cannot be read this way.
        /// </summary>
        internal bool ReadCrossReferences()
        {
            try
            {
                ReadVersion();
                // Searches only the last 2048 bytes, or the whole file when it is shorter, for the
                // last startxref keyword.
                string tail = Text(Math.Max(0, data.Length - 2048), (int)Math.Min(2048, data.Length));
                int keyword = tail.LastIndexOf("startxref", StringComparison.Ordinal);
                if (keyword < 0)
                {
                    return false;
                }
                // Skips the 9 characters of startxref and takes the first run of digits after it.
                Match number = Regex.Match(tail.Substring(keyword + 9), @"\d+");
                if (!number.Success)
                {
                    return false;
                }
                startxref = long.Parse(number.Value, CultureInfo.InvariantCulture);
                // entries gathers entries across all sections; seen ends a /Prev or /XRefStm
                // cycle, so a /Prev pointing back to the startxref offset stops the loop instead
                // of repeating it.
                Dictionary<long, XrefEntry> entries = new Dictionary<long, XrefEntry>();
                HashSet<long> seen = new HashSet<long>();
                long offset = startxref;
                bool first = true;
                // An offset of 0, one past the end, or one already read ends the chain.
                while (offset > 0 && offset < data.Length && seen.Add(offset))
                {
                    bool isStream;
                    PdfCosDictionary sectionTrailer = ReadSection(offset, entries, out isStream);
                    if (sectionTrailer == null)
                    {
                        return false;
                    }
                    // Only the newest section's trailer and kind are kept; older trailers only
                    // supply /Prev and /XRefStm.
                    if (first)
                    {
                        trailer = sectionTrailer;
                        xrefStream = isStream;
                        first = false;
                    }
                    // A hybrid file's /XRefStm stream is read right after its table, so its
                    // entries outrank those of older sections; its own dictionary is discarded.
                    PdfCosNumber xrefStm = sectionTrailer[PdfNames.XRefStm] as PdfCosNumber;
                    if (xrefStm != null && seen.Add((long)xrefStm.Value))
                    {
                        bool ignored;
                        ReadSection((long)xrefStm.Value, entries, out ignored);
                    }
                    PdfCosNumber previous = sectionTrailer[PdfNames.Prev] as PdfCosNumber;
                    offset = previous != null ? (long)previous.Value : 0;
                }
                // Newer sections are read first and the section readers skip numbers already
                // present, so the newest entry for each object wins; a free entry is stored as
                // null, which still blocks older entries for that number.
                BuildTable(entries);
                // Success needs a trailer that names /Root; any exception during the scan also
                // yields false.
                return trailer != null && trailer[PdfNames.Root] != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the cross-reference table by scanning the file from position for "n g obj"
        /// headers; the trailer is the last one found, or a catalog object found in the file.
        /// </summary>
        internal bool RebuildCrossReferences(long position)
        {
            try
            {
                ReadVersion();
                // Text is Latin1, one character per byte, so position plus match.Index is the byte
                // offset of each header.
                string text = Text(position, (int)(data.Length - position));
                Dictionary<long, XrefEntry> entries = new Dictionary<long, XrefEntry>();
                // A later header for the same number overwrites an earlier one, so the last copy
                // in the file wins, as with incremental updates.
                foreach (Match match in ObjectHeader.Matches(text))
                {
                    long number = long.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                    entries[number] = new XrefEntry(position + match.Index, int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture), 'n');
                }
                BuildTable(entries);
                trailer = null;
                // The last trailer keyword is used; +7 skips the keyword before the dictionary is
                // read.
                int keyword = text.LastIndexOf("trailer", StringComparison.Ordinal);
                if (keyword >= 0)
                {
                    data.Position = position + keyword + 7;
                    trailer = ReadDictionary();
                }
                if (trailer == null || trailer[PdfNames.Root] == null)
                {
                    // Without a usable /Root, the first object whose /Type is /Catalog becomes the
                    // root of a minimal trailer, referenced with generation 0.
                    for (int i = 0; i < table.Length; i++)
                    {
                        PdfCosDictionary candidate = LoadObject(i) as PdfCosDictionary;
                        if (candidate != null && candidate.GetStringValue("/Type", "") == "/Catalog")
                        {
                            trailer = new PdfCosDictionary();
                            trailer[PdfNames.Root] = new PdfCosReference(i, 0);
                            break;
                        }
                    }
                }
                return trailer != null && trailer[PdfNames.Root] != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets up the security handler of the file with the password; an encrypted file with a
        /// wrong password throws PdfInvalidPasswordException.
        /// </summary>
        internal void SetUpSecurity(string password)
        {
            // Needs the trailer, so it runs after the cross references are read; the handler is
            // also given to the parser so every later parse decrypts.
            PdfCosDictionaryContainer encryptDictionary = EncryptDictionary();
            securityHandler = encryptDictionary == null ? new PdfNoSecurityHandler() : PdfStandardSecurityHandler.CreateAuthenticatedHandler(encryptDictionary, DocumentId(), password);
            parser.SecurityHandler = securityHandler;
        }

        /// <summary>
        /// Probes the encryption: mode 0 only sets up the handler, mode 1 checks the user password
        /// and mode 2 the owner password. A file that is not encrypted passes every check.
        /// </summary>
        internal bool CheckPassword(string password, int mode)
        {
            try
            {
                PdfCosDictionaryContainer encryptDictionary = EncryptDictionary();
                if (encryptDictionary == null)
                {
                    securityHandler = new PdfNoSecurityHandler();
                    return true;
                }
                byte[] userKey;
                byte[] ownerKey;
                byte[] userEncryption;
                byte[] ownerEncryption;
                byte[] permissionsKey;
                // The out keys come from setting up the handler with this password; modes 1 and 2
                // validate against them.
                PdfStandardSecurityHandler handler = PdfStandardSecurityHandler.CreateFromEncryptDictionary(encryptDictionary, DocumentId(), password,
                    out userKey, out ownerKey, out userEncryption, out ownerEncryption, out permissionsKey);
                securityHandler = handler;
                // Unlike SetUpSecurity, this only stores the handler in the field and leaves the
                // parser's handler unchanged.
                if (mode == 1)
                {
                    return handler.ValidateUserPassword(userKey, ownerKey);
                }
                if (mode == 2)
                {
                    // Mode 2 fails when no owner key was produced.
                    return ownerKey != null && handler.ValidateOwnerPassword(userKey, ownerKey);
                }
                // Mode 0 and any other value succeed once the handler is built; an exception
                // returns false for every mode.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the catalog.
        /// </summary>
        internal void LoadCatalog()
        {
            if (catalog == null)
            {
                PdfCosDictionary root = Resolve(trailer[PdfNames.Root]) as PdfCosDictionary;
                // A missing or non-dictionary /Root gives an empty catalog, so later catalog
                // lookups still have an object to read.
                catalog = root != null ? new PdfCatalogDictionary(root) : new PdfCatalogDictionary();
            }
        }

        /// <summary>
        /// Loads the document information dictionary.
        /// </summary>
        internal void LoadInformation()
        {
            // An absent /Info gives null and leaves nothing to resolve.
            information = Resolve(trailer[PdfNames.Info]) as PdfCosDictionaryContainer;
            if (information != null)
            {
                ResolveAll(information);
            }
        }

        /// <summary>
        /// Loads the optional content properties.
        /// </summary>
        internal void LoadOptionalContent()
        {
            ResolveEntry(PdfNames.OCProperties);
        }

        /// <summary>
        /// Loads the interactive form.
        /// </summary>
        internal void LoadForm()
        {
            ResolveEntry(PdfNames.AcroForm);
        }

        /// <summary>
        /// Flattens the page tree into the page list. Inherited attributes are copied onto each
        /// page and /Parent is dropped, since the pages get a new tree when written.
        /// </summary>
        internal void LoadPages()
        {
            if (pages != null)
            {
                return;
            }
            LoadCatalog();
            pages = new List<PdfCosDictionary>();
            PdfCosDictionary root = Resolve(catalog[PdfNames.Pages]) as PdfCosDictionary;
            // Inherited attributes start empty and the visited set ends cycles in /Kids; leaves
            // are appended in tree order.
            CollectPages(root, new PdfCosDictionary(), new HashSet<PdfCosDictionary>());
        }

        /// <summary>
        /// Takes the version from the catalog when it is higher than the header's.
        /// </summary>
        internal void ApplyCatalogVersion()
        {
            LoadCatalog();
            PdfCosName catalogVersion = catalog[PdfNames.Version] as PdfCosName;
            // Substring(1) drops the name's leading slash; ordinal comparison of "1.7" with "1.4"
            // picks 1.7, so the catalog can raise the version but never lower it.
            if (catalogVersion != null && string.CompareOrdinal(catalogVersion.Value.Substring(1), version) > 0)
            {
                version = catalogVersion.Value.Substring(1);
            }
        }

        /// <summary>
        /// Loads the whole catalog.
        /// </summary>
        internal void LoadWholeCatalog()
        {
            LoadCatalog();
            ResolveAll(catalog);
        }

        /// <summary>
        /// Loads the document information.
        /// </summary>
        internal void LoadDocumentInformation()
        {
            LoadInformation();
        }

        /// <summary>
        /// Finishes loading: the loaded catalog counts as unchanged.
        /// </summary>
        internal void FinishLoading()
        {
            LoadPages();
            // Clears the modified flag after the loads above wrote resolved values into catalog
            // entries.
            catalog.IsModified = false;
        }

        /// <summary>
        /// Loads one catalog entry; the name-tree keys are looked up under /Names.
        /// </summary>
        internal void LoadCatalogEntry(string key)
        {
            LoadCatalog();
            // These three keys are name trees kept under the catalog's /Names dictionary rather
            // than as catalog entries.
            if (key == "/JavaScripts" || key == "/EmbeddedFiles" || key == "/Dests")
            {
                PdfCosDictionary names = Resolve(catalog[PdfNames.Names]) as PdfCosDictionary;
                if (names != null)
                {
                    catalog[PdfNames.Names] = names;
                    // The JavaScript tree is stored under /JavaScript, so "/JavaScripts" is
                    // mapped; the other two keys are used as given.
                    string treeKey = key == "/JavaScripts" ? "/JavaScript" : key;
                    names[treeKey] = ResolveAll(Resolve(names[treeKey]));
                }
                // /Dests is also resolved as a direct catalog entry, since named destinations can
                // sit in either place.
                if (key == "/Dests")
                {
                    ResolveEntry(PdfNames.Dests);
                }
                return;
            }
            ResolveEntry(key);
        }

        /// <summary>
        /// Loads a page with its annotations and content.
        /// </summary>
        internal void LoadPageParts(int pageNumber, bool annotations, bool graphics)
        {
            PdfCosDictionary page = Pages[pageNumber];
            if (annotations)
            {
                // The loaded arrays and dictionaries replace the references in the page, so the
                // page graph holds the objects themselves.
                page[PdfNames.Annots] = ResolveAll(Resolve(page[PdfNames.Annots]));
            }
            if (graphics)
            {
                page[PdfNames.Contents] = ResolveAll(Resolve(page[PdfNames.Contents]));
                page[PdfNames.Resources] = ResolveAll(Resolve(page[PdfNames.Resources]));
            }
        }

        /// <summary>
        /// Loads the document's JavaScript name tree.
        /// </summary>
        internal void LoadJavaScript()
        {
            LoadCatalogEntry("/JavaScripts");
        }

        /// <summary>
        /// Loads the named destinations.
        /// </summary>
        internal void LoadNamedDestinations()
        {
            LoadCatalogEntry("/Dests");
        }

        /// <summary>
        /// Loads the embedded files name tree.
        /// </summary>
        internal void LoadEmbeddedFiles()
        {
            LoadCatalogEntry("/EmbeddedFiles");
        }

        /// <summary>
        /// The loaded outline dictionary, or null.
        /// </summary>
        internal PdfCosDictionary LoadOutlines()
        {
            LoadCatalog();
            return ResolveEntry(PdfNames.Outlines) as PdfCosDictionary;
        }

        /// <summary>
        /// The loaded page dictionary.
        /// </summary>
        internal PdfCosDictionary LoadPage(int pageNumber)
        {
            PdfCosDictionary page = Pages[pageNumber];
            ResolveAll(page);
            return page;
        }

        /// <summary>
        /// The loaded page dictionary, with its annotations and graphics as asked.
        /// </summary>
        internal PdfCosDictionary LoadPage(int pageNumber, bool annotations, bool graphics)
        {
            // The page is then resolved in full by LoadPage.
            LoadPageParts(pageNumber, annotations, true);
            return LoadPage(pageNumber);
        }

        /// <summary>
        /// The index of the page read as the given object, or -1.
        /// </summary>
        internal int IndexOfPage(long objectNumber)
        {
            List<PdfCosDictionary> list = Pages;
            for (int i = 0; i < list.Count; i++)
            {
                PdfCosDictionaryContainer page = list[i] as PdfCosDictionaryContainer;
                // Matches on ReadObjectNumber, the number the page was read under, by a linear
                // scan over all pages.
                if (page != null && page.ReadObjectNumber == objectNumber)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The object a reference points to, loaded; null for a free or missing object.
        /// </summary>
        internal PdfCosObject LoadReferencedObject(PdfCosReference reference, PdfSecurityHandler handler)
        {
            return LoadObject(reference.ObjectNumber);
        }

        private PdfCosObject ResolveEntry(string key)
        {
            LoadCatalog();
            // A missing key resolves to null and is not written back, so absent entries are never
            // created.
            PdfCosObject value = ResolveAll(Resolve(catalog[key]));
            if (value != null)
            {
                catalog[key] = value;
            }
            return value;
        }

        private void CollectPages(PdfCosDictionary node, PdfCosDictionary inherited, HashSet<PdfCosDictionary> visited)
        {
            // A null node, from a missing or non-dictionary kid, or one already seen is skipped,
            // so a /Kids cycle cannot recurse forever.
            if (node == null || !visited.Add(node))
            {
                return;
            }
            PdfCosDictionary attributes = new PdfCosDictionary();
            // Only these four attributes are inherited; a node's own value wins and otherwise the
            // ancestor's value is kept. Example: a /Pages node with /MediaBox [0 0 612 792] and a
            // kid page without one gives that page the same box.
            foreach (string key in new string[] { PdfNames.Resources, PdfNames.MediaBox, PdfNames.CropBox, PdfNames.Rotate })
            {
                PdfCosObject value = node[key] != null ? Resolve(node[key]) : inherited[key];
                if (value != null)
                {
                    attributes[key] = value;
                }
            }
            PdfCosArray kids = Resolve(node[PdfNames.Kids]) as PdfCosArray;
            // A node without a /Kids array, or one typed /Page, is a leaf even if it also has
            // /Kids.
            if (kids == null || node.GetStringValue("/Type", "") == "/Page")
            {
                foreach (string key in attributes.Keys)
                {
                    node[key] = attributes[key];
                }
                // /Parent is cleared and the modified flag reset, so flattening does not count as
                // an edit of the page.
                node[PdfNames.Parent] = null;
                node.IsModified = false;
                pages.Add(node);
                return;
            }
            for (int i = 0; i < kids.Length; i++)
            {
                // attributes, including this node's own values, become the inherited set of each
                // kid.
                CollectPages(Resolve(kids[i]) as PdfCosDictionary, attributes, visited);
            }
        }

        /// <summary>
        /// The object itself, or the loaded object when it is a reference.
        /// </summary>
        private PdfCosObject Resolve(PdfCosObject value)
        {
            PdfCosReference reference = value as PdfCosReference;
            // Resolves one level only: the loaded object may itself still hold references.
            return reference != null ? LoadObject(reference.ObjectNumber) : value;
        }

        /// <summary>
        /// Replaces every reference reachable from value by the loaded object.
        /// </summary>
        private PdfCosObject ResolveAll(PdfCosObject value)
        {
            // Identity comparison walks each distinct object once even when two objects compare
            // equal, and ends cycles in the graph.
            HashSet<PdfCosObject> visited = new HashSet<PdfCosObject>(ReferenceEqualityComparer.Instance);
            Stack<PdfCosObject> pending = new Stack<PdfCosObject>();
            if (value != null)
            {
                pending.Push(value);
            }
            while (pending.Count > 0)
            {
                PdfCosObject current = pending.Pop();
                if (!visited.Add(current))
                {
                    continue;
                }
                PdfCosDictionary dictionary = current as PdfCosDictionary;
                if (dictionary != null)
                {
                    // The flag is saved and restored, so replacing references does not mark the
                    // object as modified.
                    bool modified = dictionary.IsModified;
                    foreach (string key in dictionary.Keys)
                    {
                        PdfCosObject child = dictionary[key];
                        if (child is PdfCosReference)
                        {
                            child = Resolve(child);
                            // A reference to a free or missing object becomes PdfCosNull instead
                            // of a null entry.
                            dictionary[key] = child is PdfCosDictionary || child is PdfCosArray ? child : child ?? PdfCosNull.Instance;
                        }
                        // Only dictionaries and arrays can hold further references, so only they
                        // are pushed.
                        if (child is PdfCosDictionary || child is PdfCosArray)
                        {
                            pending.Push(child);
                        }
                    }
                    dictionary.IsModified = modified;
                    continue;
                }
                PdfCosArray array = current as PdfCosArray;
                if (array != null)
                {
                    bool modified = array.IsModified;
                    for (int i = 0; i < array.Length; i++)
                    {
                        PdfCosObject child = array[i];
                        if (child is PdfCosReference)
                        {
                            // Array elements get the same null substitution as dictionary values.
                            child = Resolve(child) ?? PdfCosNull.Instance;
                            array[i] = child;
                        }
                        if (child is PdfCosDictionary || child is PdfCosArray)
                        {
                            pending.Push(child);
                        }
                    }
                    array.IsModified = modified;
                }
            }
            // Returns the object it was given, now with its references replaced; null stays null.
            return value;
        }

        private PdfCosObject LoadObject(long number)
        {
            // Out-of-range numbers and free slots give null.
            if (number < 0 || number >= table.Length || table[number] == null)
            {
                return null;
            }
            XrefEntry entry = table[number];
            // Each object is parsed once, so every reference to the same number yields the same
            // instance.
            if (entry.LoadedObject != null)
            {
                return entry.LoadedObject;
            }
            PdfCosObject result = null;
            // For a compressed entry, ObjectNumber holds the object stream's number and Generation
            // the index within it.
            if (entry.Type == 'c')
            {
                List<PdfCosObject> objects = LoadObjectStream(entry.ObjectNumber);
                if (objects != null && entry.Generation < objects.Count)
                {
                    result = objects[entry.Generation];
                    PdfCosDictionaryContainer container = result as PdfCosDictionaryContainer;
                    if (container != null)
                    {
                        // Objects inside an object stream have no header, so both object numbers
                        // are set from the table index here.
                        container.ReadObjectNumber = number;
                        container.OriginalObjectNumber = number;
                    }
                }
            }
            else if (entry.Type == 'n')
            {
                // For an in-use entry, ObjectNumber holds the byte offset of the "n g obj" header.
                data.Position = entry.ObjectNumber;
                result = parser.ParseIndirectObject(buffer);
                PdfCosStream stream = result as PdfCosStream;
                if (stream != null && stream.DataOffset > 0 && stream[PdfNames.Length] is PdfCosReference)
                {
                    // The stream is cached before its /Length reference is resolved, so a lookup
                    // that leads back to this number gets this stream rather than parsing it
                    // again.
                    entry.LoadedObject = stream;
                    PdfCosNumber length = Resolve(stream[PdfNames.Length]) as PdfCosNumber;
                    if (length != null)
                    {
                        stream[PdfNames.Length] = length;
                        data.Position = stream.DataOffset;
                        // The data is read again from DataOffset with the resolved length, passing
                        // the object number and generation for decryption by the parser's handler.
                        stream.InternalStream = parser.ReadStreamData((int)length.Value, (int)number, entry.Generation, parser.SecurityHandler, buffer);
                    }
                }
            }
            PdfCosDictionary dictionary = result as PdfCosDictionary;
            if (dictionary != null)
            {
                // Dictionaries read from the file are marked as read and unmodified.
                dictionary.ImportedOrRead = true;
                dictionary.IsModified = false;
            }
            entry.LoadedObject = result;
            return result;
        }

        /// <summary>
        /// The objects of an object stream, in order.
        /// </summary>
        private List<PdfCosObject> LoadObjectStream(long streamNumber)
        {
            List<PdfCosObject> objects;
            if (objectStreams.TryGetValue(streamNumber, out objects))
            {
                return objects;
            }
            objects = new List<PdfCosObject>();
            // The empty list is cached before loading, so a stream whose loading leads back to
            // itself gets an empty list instead of recursing.
            objectStreams[streamNumber] = objects;
            PdfCosStream stream = LoadObject(streamNumber) as PdfCosStream;
            if (stream == null)
            {
                return objects;
            }
            // /N is the object count and /First the offset of the first object in the decoded
            // data.
            int count = stream.GetIntValue("/N", 0);
            int first = stream.GetIntValue("/First", 0);
            PdfBlockStream content = (PdfBlockStream)stream.DecodedStream;
            byte[] bytes = content.ToArray();
            // The header is whitespace-separated pairs of object number and offset relative to
            // /First. Example: /First 10 with header "5 0 6 25" puts object 5 at 10 and object 6
            // at 35.
            string[] header = Encoding.Latin1.GetString(bytes, 0, Math.Min(first, bytes.Length)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            CosObjectParser objectParser = new CosObjectParser(content);
            // Stops after /N pairs or when the header runs out; list positions match the index
            // stored in compressed entries.
            for (int i = 0; i < count && 2 * i + 1 < header.Length; i++)
            {
                int number = int.Parse(header[2 * i], CultureInfo.InvariantCulture);
                content.Position = first + long.Parse(header[2 * i + 1], CultureInfo.InvariantCulture);
                objects.Add(objectParser.ParseObject(buffer, number));
            }
            return objects;
        }

        private PdfCosDictionary ReadSection(long offset, Dictionary<long, XrefEntry> entries, out bool isStream)
        {
            isStream = false;
            data.Position = offset;
            // Leading whitespace is trimmed; a section that does not start with xref is parsed as
            // a cross-reference stream object.
            string start = Text(offset, (int)Math.Min(32, data.Length - offset)).TrimStart();
            if (start.StartsWith("xref", StringComparison.Ordinal))
            {
                return ReadTable(offset, entries);
            }
            isStream = true;
            PdfCosStream stream = parser.ParseIndirectObject(buffer) as PdfCosStream;
            if (stream == null)
            {
                return null;
            }
            ReadStreamEntries(stream, entries);
            // The stream's dictionary serves as the section's trailer.
            return stream;
        }

        private PdfCosDictionary ReadTable(long offset, Dictionary<long, XrefEntry> entries)
        {
            // The text runs from the section to the end of the file, capped at int.MaxValue / 2
            // characters, and the first trailer keyword after it ends the table.
            string text = Text(offset, (int)Math.Min(data.Length - offset, int.MaxValue / 2));
            int trailerIndex = text.IndexOf("trailer", StringComparison.Ordinal);
            if (trailerIndex < 0)
            {
                return null;
            }
            // Substring(4, …) skips the xref keyword; the rest splits into subsection headers
            // "first count", each followed by count triples "offset generation n|f". Example: "0 3
            // 0000000000 65535 f 0000000017 00000 n 0000000081 00000 n" makes object 0 free,
            // object 1 at 17 and object 2 at 81.
            string[] tokens = text.Substring(4, trailerIndex - 4).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int position = 0;
            while (position + 1 < tokens.Length)
            {
                long first = long.Parse(tokens[position], CultureInfo.InvariantCulture);
                int count = int.Parse(tokens[position + 1], CultureInfo.InvariantCulture);
                position += 2;
                for (int i = 0; i < count && position + 2 < tokens.Length + 0; i++, position += 3)
                {
                    long number = first + i;
                    // Numbers already present came from a newer section and are kept.
                    if (!entries.ContainsKey(number))
                    {
                        long entryOffset = long.Parse(tokens[position], CultureInfo.InvariantCulture);
                        int generation = int.Parse(tokens[position + 1], CultureInfo.InvariantCulture);
                        // Any type other than n stores null, a free entry.
                        entries[number] = tokens[position + 2] == "n" ? new XrefEntry(entryOffset, generation, 'n') : null;
                    }
                }
            }
            // +7 skips the trailer keyword; the dictionary after it is the section trailer.
            data.Position = offset + trailerIndex + 7;
            return ReadDictionary();
        }

        private void ReadStreamEntries(PdfCosStream stream, Dictionary<long, XrefEntry> entries)
        {
            PdfCosArray widths = stream[PdfNames.W] as PdfCosArray;
            if (widths == null || widths.Length < 3)
            {
                return;
            }
            // /W gives the byte widths of the three fields of each entry.
            int[] w = { (int)widths.GetElementAsNumber(0), (int)widths.GetElementAsNumber(1), (int)widths.GetElementAsNumber(2) };
            PdfCosArray index = stream[PdfNames.Index] as PdfCosArray;
            if (index == null)
            {
                // Without /Index the stream covers objects 0 to /Size - 1.
                index = new PdfCosArray(new double[] { 0, stream.GetIntValue("/Size", 0) });
            }
            byte[] bytes = ((PdfBlockStream)stream.DecodedStream).ToArray();
            int position = 0;
            // /Index holds pairs of first number and count; position keeps running through the
            // data across pairs.
            for (int s = 0; s + 1 < index.Length; s += 2)
            {
                long first = (long)index.GetElementAsNumber(s);
                long count = (long)index.GetElementAsNumber(s + 1);
                // Stops early when fewer bytes remain than one full entry needs.
                for (long i = 0; i < count && position + w[0] + w[1] + w[2] <= bytes.Length; i++)
                {
                    // A zero width for the type field means type 1. Example: /W [1 2 1] with bytes
                    // 01 00 11 00 gives type 1, offset 17, generation 0.
                    long type = w[0] == 0 ? 1 : Field(bytes, ref position, w[0]);
                    long field2 = Field(bytes, ref position, w[1]);
                    long field3 = Field(bytes, ref position, w[2]);
                    long number = first + i;
                    if (entries.ContainsKey(number))
                    {
                        continue;
                    }
                    if (type == 1)
                    {
                        // Type 1 stores the byte offset and the generation.
                        entries[number] = new XrefEntry(field2, (int)field3, 'n');
                    }
                    else if (type == 2)
                    {
                        // Type 2 stores the object stream number and the index within it, which
                        // LoadObject reads for 'c' entries.
                        entries[number] = new XrefEntry(field2, (int)field3, 'c');
                    }
                    else
                    {
                        // Type 0 and unknown types store null, a free entry.
                        entries[number] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Big-endian: bytes 01 02 with width 2 give 258; width 0 gives 0 without moving position.
        /// </summary>
        private static long Field(byte[] bytes, ref int position, int width)
        {
            long value = 0;
            for (int i = 0; i < width; i++)
            {
                value = (value << 8) | bytes[position++];
            }
            return value;
        }

        private PdfCosDictionary ReadDictionary()
        {
            ContentTokenType token;
            // Reads at the current data position and needs a "<<" token there; anything else gives
            // null.
            int symbol = parser.Lexer.ReadToken(buffer, out token);
            if (symbol < 0 || token != ContentTokenType.DictionaryStart)
            {
                return null;
            }
            Dictionary<PdfCosName, PdfCosObject> entries = parser.ParseDictionaryEntries(buffer, 0, 0);
            return entries == null ? null : new PdfCosDictionary(entries);
        }

        private void BuildTable(Dictionary<long, XrefEntry> entries)
        {
            long size = 0;
            foreach (long number in entries.Keys)
            {
                // Size is the highest number plus one: numbers 0 and 3 give 4 slots with 1 and 2
                // left null, and no entries give an empty table.
                size = Math.Max(size, number + 1);
            }
            table = new XrefEntry[size];
            foreach (KeyValuePair<long, XrefEntry> entry in entries)
            {
                table[entry.Key] = entry.Value;
            }
        }

        private void ReadVersion()
        {
            // Looks for %PDF-d.d in the first 1024 bytes; without a match the current version
            // stays.
            string head = Text(0, (int)Math.Min(1024, data.Length));
            Match match = Regex.Match(head, @"%PDF-(\d\.\d)");
            if (match.Success)
            {
                version = match.Groups[1].Value;
            }
        }

        private PdfCosDictionaryContainer EncryptDictionary()
        {
            // Null when there is no trailer, no /Encrypt entry, or the entry does not resolve to a
            // dictionary.
            if (trailer == null || trailer[PdfNames.Encrypt] == null)
            {
                return null;
            }
            PdfCosDictionary encrypt = Resolve(trailer[PdfNames.Encrypt]) as PdfCosDictionary;
            if (encrypt == null)
            {
                return null;
            }
            PdfCosDictionaryContainer container = encrypt as PdfCosDictionaryContainer;
            // A plain dictionary is wrapped, so the security handler always receives a container.
            return container != null ? container : new PdfCosDictionaryContainer(encrypt);
        }

        private byte[] DocumentId()
        {
            // The first /ID element is the identifier; an absent or empty /ID gives an empty
            // array.
            PdfCosArray id = trailer[PdfNames.ID] as PdfCosArray;
            if (id == null || id.Length == 0)
            {
                return new byte[0];
            }
            PdfCosString first = id[0] as PdfCosString;
            if (first != null)
            {
                // Prefers the string's raw bytes and converts the text only when they are missing.
                return first.BinaryValue ?? PdfValueConverter.TextToBytes(first.Value);
            }
            PdfCosBinaryString binary = id[0] as PdfCosBinaryString;
            return binary != null ? binary.Value : new byte[0];
        }

        private string Text(long offset, int count)
        {
            // Reads from the first block of the buffered data; Latin1 maps each byte to one
            // character, so string indices equal byte offsets, and a negative count becomes 0.
            byte[] bytes = data.Blocks[0];
            return Encoding.Latin1.GetString(bytes, (int)offset, Math.Max(0, count));
        }
    }
}
