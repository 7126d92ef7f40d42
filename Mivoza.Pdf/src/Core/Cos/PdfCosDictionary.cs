/*
 * Holds a PDF dictionary object as a map from PdfCosName keys to values, and tracks whether it has
 * changed since the flag was last reset. Every key goes through PdfNames.GetMatchingName, so the
 * string and name indexers reach the same entry, and storing null deletes a key. Typed getters
 * read entries with defaults supplied by the caller. WriteTo and ToString print the entries,
 * writing PdfCosDictionaryContainer values as references. Copy, IsLogicalMatch and ReleaseContent
 * walk nested values while leaving those containers shared.
 */
using System.Collections.Generic;
using System.Text;

using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Cos
{
    /// <summary>
    /// Dictionary object: name keys in insertion order with object values. Setting a key to null
    /// removes it.
    /// </summary>
    public class PdfCosDictionary : PdfCosObject
    {
        /// <summary>
        /// Keys are the canonical names returned by PdfNames.GetMatchingName; values are never
        /// null, because the setter removes the key instead.
        /// </summary>
        private Dictionary<PdfCosName, PdfCosObject> entries;

        /// <summary>
        /// This is only this dictionary's own flag; IsModified also looks into nested values.
        /// </summary>
        private bool isModified;

        public PdfCosDictionary() : this(new Dictionary<PdfCosName, PdfCosObject>())
        {
        }

        internal PdfCosDictionary(Dictionary<PdfCosName, PdfCosObject> entries)
        {
            // A null map is replaced by an empty one, and every new dictionary starts out marked
            // as modified.
            this.entries = entries ?? new Dictionary<PdfCosName, PdfCosObject>();
            isModified = true;
            objectType = PdfCosObjectType.Dictionary;
        }

        /// <summary>
        /// Copies the map itself, but its values are the same objects as in the source; Copy is the
        /// deep variant.
        /// </summary>
        internal PdfCosDictionary(PdfCosDictionary dictionary)
            : this(new Dictionary<PdfCosName, PdfCosObject>(dictionary.entries))
        {
        }

        /// <summary>
        /// Both this property and Entries return the live map; changes made through them do not set
        /// the modified flag.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> EntryDictionary
        {
            get
            {
                return entries;
            }
        }

        internal Dictionary<PdfCosName, PdfCosObject> Entries
        {
            get
            {
                return entries;
            }
        }

        public PdfCosObject this[string key]
        {
            get
            {
                PdfCosObject value;
                // A missing key leaves value null, so the getter returns null instead of throwing.
                entries.TryGetValue(PdfNames.GetMatchingName(key), out value);
                return value;
            }
            set
            {
                PdfCosName name = PdfNames.GetMatchingName(key);
                if (value == null)
                {
                    // Removing a key that is not present is harmless; Dictionary.Remove just
                    // returns false.
                    entries.Remove(name);
                }
                else
                {
                    entries[name] = value;
                }
                // Set even when the removed key was not there.
                isModified = true;
            }
        }

        public PdfCosObject this[PdfCosName key]
        {
            get
            {
                // Goes through the string indexer, so both paths share the same name lookup and
                // modified tracking.
                return this[key.Value];
            }
            set
            {
                this[key.Value] = value;
            }
        }

        public string[] Keys
        {
            get
            {
                string[] keys = new string[entries.Count];
                int i = 0;
                // The order follows the enumeration of the underlying Dictionary.
                foreach (PdfCosName name in entries.Keys)
                {
                    keys[i++] = name.Value;
                }
                return keys;
            }
        }

        public int Count
        {
            get
            {
                return entries.Count;
            }
        }

        /// <summary>
        /// Set when the dictionary was read from a file or brought in from another document.
        /// </summary>
        internal bool ImportedOrRead { get; set; }

        /// <summary>
        /// True when this dictionary or a nested dictionary or array was changed.
        /// </summary>
        internal bool IsModified
        {
            get
            {
                // Returns at once when this level has changed; otherwise the first changed nested
                // dictionary or array decides.
                if (isModified)
                {
                    return true;
                }
                foreach (PdfCosObject value in entries.Values)
                {
                    PdfCosDictionary dictionary = value as PdfCosDictionary;
                    // Only values whose Type is Dictionary are searched, so
                    // PdfCosDictionary-derived objects that report another type are not inspected.
                    if (dictionary != null && dictionary.Type == PdfCosObjectType.Dictionary && dictionary.IsModified)
                    {
                        return true;
                    }
                    PdfCosArray array = value as PdfCosArray;
                    if (array != null && array.IsModified)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                isModified = value;
            }
        }

        /// <summary>
        /// Sets the modified flag on this dictionary and every nested dictionary and array.
        /// </summary>
        internal void SetModifiedDeep(bool modified)
        {
            // Sets this level first, then walks nested dictionaries and arrays with the same
            // value.
            isModified = modified;
            foreach (PdfCosObject value in entries.Values)
            {
                PdfCosDictionary dictionary = value as PdfCosDictionary;
                if (dictionary != null)
                {
                    if (dictionary.Type == PdfCosObjectType.Dictionary)
                    {
                        dictionary.SetModifiedDeep(modified);
                    }
                    // Such derived objects are skipped entirely, matching what IsModified
                    // inspects.
                    continue;
                }
                PdfCosArray array = value as PdfCosArray;
                if (array != null)
                {
                    array.SetModifiedDeep(modified);
                }
            }
        }

        internal void RemoveKey(string key)
        {
            // Same as assigning null through the indexer, so it also marks the dictionary
            // modified.
            this[key] = null;
        }

        internal void RemoveItem(string key)
        {
            this[key] = null;
        }

        public void Clear()
        {
            // Empties only this map; nested objects are not released the way ReleaseContent
            // releases them.
            entries.Clear();
            isModified = true;
        }

        /// <summary>
        /// Names and strings give their value, numbers and booleans their text.
        /// </summary>
        public string GetKeyValueAsString(string key, string defaultValue)
        {
            PdfCosObject value = this[key];
            if (value == null)
            {
                return defaultValue;
            }
            PdfCosName name = value as PdfCosName;
            if (name != null)
            {
                return name.Value;
            }
            PdfCosString text = value as PdfCosString;
            if (text != null)
            {
                return text.Value;
            }
            // Numbers and booleans use their own ToString; arrays, dictionaries and other types
            // give the default.
            if (value is PdfCosNumber || value is PdfCosBoolean)
            {
                return value.ToString();
            }
            return defaultValue;
        }

        internal string GetStringValue(string key, string defaultValue)
        {
            // GetStringValue and GetKeyValue are plain aliases of GetKeyValueAsString.
            return GetKeyValueAsString(key, defaultValue);
        }

        internal string GetKeyValue(string key, string defaultValue)
        {
            return GetKeyValueAsString(key, defaultValue);
        }

        public double GetKeyValueAsNumber(string key, double defaultValue)
        {
            PdfCosNumber number = this[key] as PdfCosNumber;
            return number != null ? number.Value : defaultValue;
        }

        internal double GetNumberValue(string key, double defaultValue)
        {
            return GetKeyValueAsNumber(key, defaultValue);
        }

        public int GetKeyValueAsInt(string key, int defaultValue)
        {
            PdfCosNumber number = this[key] as PdfCosNumber;
            // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
            return number != null ? (int)number.Value : defaultValue;
        }

        internal int GetIntValue(string key, int defaultValue)
        {
            return GetKeyValueAsInt(key, defaultValue);
        }

        public bool GetKeyValueAsBool(string key, bool defaultValue)
        {
            PdfCosBoolean boolean = this[key] as PdfCosBoolean;
            // A value of another type, such as a number, yields the default rather than being
            // converted.
            return boolean != null ? boolean.Value : defaultValue;
        }

        internal bool GetBoolValue(string key, bool defaultValue)
        {
            return GetKeyValueAsBool(key, defaultValue);
        }

        internal PdfCosArray GetKeyValueAsArray(string key, PdfCosArray defaultValue)
        {
            PdfCosArray array = this[key] as PdfCosArray;
            // Returns the default when the entry is missing or of another type; no conversion is
            // attempted.
            return array != null ? array : defaultValue;
        }

        internal PdfCosDictionary GetKeyValueAsDictionary(string key, PdfCosDictionary defaultValue)
        {
            PdfCosDictionary dictionary = this[key] as PdfCosDictionary;
            return dictionary != null ? dictionary : defaultValue;
        }

        /// <summary>
        /// The bytes of a string entry, or the default when the entry is not a string.
        /// </summary>
        internal byte[] GetKeyValueAsBytes(string key, byte[] defaultValue)
        {
            PdfCosString text = this[key] as PdfCosString;
            if (text != null)
            {
                // Text strings give their BinaryValue and binary strings their Value; any other
                // type or a missing key gives the default.
                return text.BinaryValue;
            }
            PdfCosBinaryString binary = this[key] as PdfCosBinaryString;
            if (binary != null)
            {
                return binary.Value;
            }
            return defaultValue;
        }

        /// <summary>
        /// A stream object holding this dictionary's entries.
        /// </summary>
        internal PdfCosStream ToStream()
        {
            // Passes this dictionary's own entry map to the new stream.
            return new PdfCosStream(entries);
        }

        /// <summary>
        /// An indirect object holding this dictionary's entries.
        /// </summary>
        internal PdfCosDictionaryContainer ToIndirectObject()
        {
            return new PdfCosDictionaryContainer(entries);
        }

        /// <summary>
        /// Writes "&lt;&lt;/Key value ...&gt;&gt;"; indirect objects are written as references.
        /// </summary>
        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            PdfTokenWriter.WriteText(writer.Output, "<<");
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in entries)
            {
                entry.Key.WriteTo(writer, objectNumber);
                PdfTokenWriter.WriteText(writer.Output, " ");
                PdfCosDictionaryContainer container = entry.Value as PdfCosDictionaryContainer;
                if (container != null)
                {
                    // An indirect dictionary is written as its save object number followed by
                    // generation 0 and R, so an object saved as number 12 is referenced as 12 0 R
                    // rather than by its contents.
                    PdfTokenWriter.WriteIntegers(writer.Output, container.SaveObjectNumber);
                    PdfTokenWriter.WriteText(writer.Output, "0 R");
                }
                else
                {
                    entry.Value.WriteTo(writer, objectNumber);
                }
                PdfTokenWriter.WriteText(writer.Output, "\n");
            }
            PdfTokenWriter.WriteText(writer.Output, ">>");
        }

        internal override void ReleaseContent()
        {
            foreach (PdfCosObject value in entries.Values)
            {
                // Only dictionaries and arrays are released recursively before the map is emptied;
                // other values are just dropped from it.
                if (value.Type == PdfCosObjectType.Dictionary || value.Type == PdfCosObjectType.Array)
                {
                    value.ReleaseContent();
                }
            }
            // Cleared after the release, so no released object stays reachable through this
            // dictionary.
            entries.Clear();
        }

        /// <summary>
        /// Deep copy of direct values; indirect objects stay shared.
        /// </summary>
        internal override PdfCosObject Copy()
        {
            return new PdfCosDictionary(CopyEntries());
        }

        internal Dictionary<PdfCosName, PdfCosObject> CopyEntries()
        {
            Dictionary<PdfCosName, PdfCosObject> copy = new Dictionary<PdfCosName, PdfCosObject>();
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in entries)
            {
                // Indirect containers are shared by reference, so the copy still points at the
                // same objects; every other value is copied through its own Copy.
                copy[entry.Key] = entry.Value is PdfCosDictionaryContainer ? entry.Value : entry.Value.Copy();
            }
            return copy;
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosDictionary other = objectToMatch as PdfCosDictionary;
            // Equal counts plus every key being found in the other map means both have exactly the
            // same key set.
            if (other == null || other.Count != Count)
            {
                return false;
            }
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in entries)
            {
                PdfCosObject otherValue;
                if (!other.entries.TryGetValue(entry.Key, out otherValue))
                {
                    return false;
                }
                // The same object on both sides always matches, including a shared indirect
                // container.
                if (ReferenceEquals(entry.Value, otherValue))
                {
                    continue;
                }
                // Different container objects never match, even with equal contents; other values
                // compare structurally.
                if (entry.Value is PdfCosDictionaryContainer || !entry.Value.IsLogicalMatch(otherValue))
                {
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("<<");
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in entries)
            {
                PdfCosDictionaryContainer container = entry.Value as PdfCosDictionaryContainer;
                sb.Append(entry.Key.Value).Append(' ');
                // Indirect values print as references, as in WriteTo; everything else uses its own
                // ToString.
                sb.Append(container != null ? container.SaveObjectNumber + " 0 R" : entry.Value.ToString());
                sb.Append(' ');
            }
            return sb.Append(">>").ToString();
        }
    }
}
