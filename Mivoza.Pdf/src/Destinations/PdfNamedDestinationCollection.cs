using System.Collections.Generic;
using System.Collections.ObjectModel;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Destinations
{
    /// <summary>
    /// The named destinations of a document (the /Dests name tree of the catalog's /Names, and
    /// the older /Dests dictionary of the catalog).
    /// </summary>
    public class PdfNamedDestinationCollection : Collection<PdfNamedDestination>
    {
        private Dictionary<string, PdfNamedDestination> lookup;

        /// <summary>
        /// Initializes an empty collection.
        /// </summary>
        public PdfNamedDestinationCollection()
        {
        }

        /// <summary>
        /// Reads the named destinations of a catalog; with enableFastLookup the names are also
        /// indexed for the name indexer.
        /// </summary>
        internal PdfNamedDestinationCollection(PdfCosDictionary catalog, bool enableFastLookup)
        {
            if (enableFastLookup)
            {
                lookup = new Dictionary<string, PdfNamedDestination>();
            }
            PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;
            if (names != null)
            {
                ReadNameTree(names[PdfNames.Dests] as PdfCosDictionary, 0);
            }
            PdfCosDictionary dests = catalog[PdfNames.Dests] as PdfCosDictionary;
            if (dests != null)
            {
                foreach (string key in dests.Keys)
                {
                    AddEntry(new PdfCosName(key), dests[key]);
                }
            }
        }

        /// <summary>
        /// Gets the named destination with the given name, or null.
        /// </summary>
        public PdfNamedDestination this[string name]
        {
            get
            {
                if (name == null)
                {
                    return null;
                }
                PdfNamedDestination result;
                if (lookup != null)
                {
                    lookup.TryGetValue(name, out result);
                    return result;
                }
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Name == name)
                    {
                        return this[i];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The flat /Names array [name1 destination1 name2 destination2 ...], built by
        /// BuildNamesArray.
        /// </summary>
        internal PdfCosArray NamesArray { get; private set; }

        /// <summary>
        /// Builds the /Names array from the items, sorted by name as a name tree requires.
        /// </summary>
        internal void BuildNamesArray()
        {
            List<PdfNamedDestination> items = new List<PdfNamedDestination>(this);
            items.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            PdfCosArray array = new PdfCosArray();
            foreach (PdfNamedDestination item in items)
            {
                if (item.Name == null || item.Destination == null)
                {
                    continue;
                }
                array.Add(new PdfCosString(item.Name));
                array.Add(item.Destination.DestinationArray);
            }
            NamesArray = array;
        }

        protected override void InsertItem(int index, PdfNamedDestination item)
        {
            base.InsertItem(index, item);
            if (lookup != null && item.Name != null)
            {
                lookup[item.Name] = item;
            }
        }

        private void ReadNameTree(PdfCosDictionary node, int depth)
        {
            if (node == null || depth > 32)
            {
                return;
            }
            PdfCosArray pairs = node[PdfNames.Names] as PdfCosArray;
            if (pairs != null)
            {
                for (int i = 0; i + 1 < pairs.Length; i += 2)
                {
                    AddEntry(pairs[i], pairs[i + 1]);
                }
            }
            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    ReadNameTree(kids[i] as PdfCosDictionary, depth + 1);
                }
            }
        }

        /// <summary>
        /// A target is an array [page mode ...] or a dictionary whose /D holds that array.
        /// </summary>
        private void AddEntry(PdfCosObject name, PdfCosObject target)
        {
            PdfCosDictionary targetDictionary = target as PdfCosDictionary;
            PdfCosArray array = targetDictionary != null ? targetDictionary[PdfNames.D] as PdfCosArray : target as PdfCosArray;
            if (array == null || array.Length == 0)
            {
                return;
            }
            PdfNamedDestination item = new PdfNamedDestination();
            item.NameObject = name;
            if (array[0] is PdfCosNumber)
            {
                item.Destination = new PdfPageNumberDestination(array);
            }
            else
            {
                item.Destination = new PdfPageDirectDestination(array);
            }
            Add(item);
        }
    }
}
