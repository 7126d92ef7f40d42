/*
 * Holds an ordered list of child COS objects and gives them PDF array behaviour: indexed reads and
 * edits, typed element getters, serialisation, deep copy and structural comparison. Edits through
 * the indexer, Add, Insert, RemoveAt and Remove set the array's own modified flag. IsModified also
 * asks child dictionaries and arrays, which ask their own children, so a change anywhere below
 * shows at the top. When written or printed, children that are dictionary containers appear as
 * indirect references by object number; every other child is written inline and followed by a
 * space.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Cos
{
    public class PdfCosArray : PdfCosObject
    {
        /// <summary>
        /// Backing list. The internal list constructor keeps the caller's list itself, so later
        /// changes made through either reference are seen by both.
        /// </summary>
        private List<PdfCosObject> items;

        /// <summary>
        /// Holds only this array's own change flag; changes in nested containers are found by
        /// IsModified when it is read, not stored here.
        /// </summary>
        private bool isModified = false;

        public PdfCosArray() : this(new List<PdfCosObject>())
        {
        }

        /// <summary>
        /// Rejects a null list and marks the new array as modified, so an array built in memory
        /// counts as changed until its flag is cleared.
        /// </summary>
        internal PdfCosArray(List<PdfCosObject> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("Items cannot be null");
            }
            items = list;
            isModified = true;
            this.objectType = PdfCosObjectType.Array;
        }

        /// <summary>
        /// Each double becomes its own PdfCosNumber, in the given order; for example, passing 1.5
        /// and 2 yields two number elements.
        /// </summary>
        internal PdfCosArray(params double[] values)
            : this()
        {
            if (values == null)
            {
                throw new ArgumentNullException("Items cannot be null");
            }
            for (int i = 0; i < values.Length; i++)
            {
                items.Add(new PdfCosNumber(values[i]));
            }
        }

        /// <summary>
        /// Works like the double overload but takes a ready-made int array; null is rejected only
        /// after this() has already created the empty list.
        /// </summary>
        internal PdfCosArray(int[] values)
            : this()
        {
            if (values == null)
            {
                throw new ArgumentNullException("Items cannot be null");
            }
            for (int i = 0; i < values.Length; i++)
            {
                items.Add(new PdfCosNumber(values[i]));
            }
        }

        /// <summary>
        /// Returns true when this array's own flag is set or when any direct child dictionary or
        /// array reports modified, which recurses through nested containers. The search stops at
        /// the first modified child. A child that casts to PdfCosDictionary but whose Type is not
        /// Dictionary is not checked. The setter changes only this array's own flag, not its
        /// children.
        /// </summary>
        internal bool IsModified
        {
            get
            {
                if (isModified)
                {
                    return isModified;
                }
                for (int i = 0; i < items.Count; i++)
                {
                    PdfCosDictionary dictionary = items[i] as PdfCosDictionary;
                    if (dictionary != null && dictionary.Type == PdfCosObjectType.Dictionary)
                    {
                        if (dictionary.IsModified)
                        {
                            return dictionary.IsModified;
                        }
                    }
                    else
                    {
                        PdfCosArray array = items[i] as PdfCosArray;
                        if (array != null && array.IsModified)
                        {
                            return array.IsModified;
                        }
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
        /// Unlike the IsModified setter, pushes the same flag down through every nested dictionary
        /// and array, so the whole subtree is set or cleared in one call; other child types carry
        /// no flag here and are skipped.
        /// </summary>
        internal void SetModifiedDeep(bool modified)
        {
            isModified = modified;
            for (int i = 0; i < items.Count; i++)
            {
                PdfCosDictionary dictionary = items[i] as PdfCosDictionary;
                if (dictionary != null)
                {
                    dictionary.SetModifiedDeep(modified);
                }
                else
                {
                    PdfCosArray array = items[i] as PdfCosArray;
                    if (array != null)
                    {
                        array.SetModifiedDeep(modified);
                    }
                }
            }
        }

        public int Length
        {
            get
            {
                return items.Count;
            }
        }

        public PdfCosObject this[int index]
        {
            get
            {
                // Valid indexes run from 0 to Length - 1; with 3 items, index 3 throws.
                if (index < 0 || index >= items.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return items[index];
            }
            set
            {
                if (index < 0 || index >= items.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                // Replacing an element marks only this array as modified; the replaced child is
                // not released.
                items[index] = value;
                isModified = true;
            }
        }

        public void Add(PdfCosObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "item cannot be null.");
            }
            items.Add(item);
            isModified = true;
        }

        public void Insert(int index, PdfCosObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "item cannot be null.");
            }
            // List.Insert checks the index: Length appends, and anything past it throws
            // ArgumentOutOfRangeException.
            items.Insert(index, item);
            isModified = true;
        }

        public void Clear()
        {
            items.Clear();
        }

        public void RemoveAt(int index)
        {
            if (index < 0 || index >= items.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            items.RemoveAt(index);
            isModified = true;
        }

        public void Remove(PdfCosObject obj)
        {
            // Removes the first element equal to obj by its Equals, so a name removes the first
            // name with the same text. The flag is set whether or not anything was removed.
            items.Remove(obj);
            isModified = true;
        }

        public int IndexOf(PdfCosObject obj)
        {
            // Uses the same Equals rule as Remove and returns -1 when no element matches.
            return items.IndexOf(obj);
        }

        /// <summary>
        /// Applies the same bounds rule as the indexer. The typed getters below call this, so they
        /// throw on a bad index but return a default when the element has the wrong type.
        /// </summary>
        internal PdfCosObject GetElement(int index)
        {
            if (index < 0 || index >= items.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return items[index];
        }

        public double GetElementAsNumber(int index)
        {
            // An element that is not a number yields 0.0 instead of an error.
            PdfCosNumber number = GetElement(index) as PdfCosNumber;
            if (number == null)
            {
                return 0.0;
            }
            return number.Value;
        }

        internal int GetElementAsInt(int index)
        {
            PdfCosNumber number = GetElement(index) as PdfCosNumber;
            if (number == null)
            {
                return 0;
            }
            // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
            return (int)number.Value;
        }

        public string GetElementAsString(int index)
        {
            // Uses the element's own ToString, so a name returns its text, such as "/Type", and a
            // nested array returns its bracketed form.
            PdfCosObject element = GetElement(index);
            if (element != null)
            {
                return element.ToString();
            }
            return null;
        }

        public bool GetElementAsBool(int index)
        {
            // Any element that is not a PdfCosBoolean reads as false.
            PdfCosBoolean boolean = GetElement(index) as PdfCosBoolean;
            if (boolean == null)
            {
                return false;
            }
            return boolean.Value;
        }

        internal int[] ToIntArray()
        {
            // Reads every element as a number and truncates it to int, as GetElementAsInt does.
            int[] result = new int[items.Count];
            for (int i = 0; i < result.Length; i++)
            {
                PdfCosNumber number = items[i] as PdfCosNumber;
                result[i] = (int)number.Value;
            }
            return result;
        }

        internal double[] ToDoubleArray()
        {
            double[] result = new double[items.Count];
            for (int i = 0; i < result.Length; i++)
            {
                PdfCosNumber number = items[i] as PdfCosNumber;
                // Elements that are not numbers leave their slot at the array default of 0.
                if (number != null)
                {
                    result[i] = number.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Child dictionary containers are written as indirect references using their
        /// SaveObjectNumber, so they must already be numbered for this save. Other children write
        /// themselves and receive the enclosing objectNumber; the binary string, for one, passes it
        /// to the security handler.
        /// </summary>
        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            PdfTokenWriter.WriteText(writer.Output, "[");
            for (int i = 0; i < items.Count; i++)
            {
                PdfCosDictionaryContainer container = items[i] as PdfCosDictionaryContainer;
                if (container != null)
                {
                    PdfTokenWriter.WriteIntegers(writer.Output, container.SaveObjectNumber);
                    PdfTokenWriter.WriteText(writer.Output, "0 R ");
                }
                else
                {
                    items[i].WriteTo(writer, objectNumber);
                    PdfTokenWriter.WriteText(writer.Output, " ");
                }
            }
            PdfTokenWriter.WriteText(writer.Output, "]");
        }

        internal override void ReleaseContent()
        {
            // Releases each child first and then empties the list, so the array is empty
            // afterwards.
            for (int i = 0; i < items.Count; i++)
            {
                items[i].ReleaseContent();
            }
            items.Clear();
        }

        /// <summary>
        /// Deep copy: each element is copied through its own Copy, so the clone shares no
        /// children with this array.
        /// </summary>
        internal override PdfCosObject Copy()
        {
            PdfCosArray clone = new PdfCosArray();
            for (int i = 0; i < items.Count; i++)
            {
                // Add sets the clone's modified flag, so a copy always starts out modified.
                clone.Add(items[i].Copy());
            }
            return clone;
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosArray other = objectToMatch as PdfCosArray;
            if (other == null)
            {
                return false;
            }
            // Arrays match only when they have the same length and each pair at the same index
            // matches by the child's own rule, so order matters; two empty arrays match.
            if (other.Length != Length)
            {
                return false;
            }
            for (int i = 0; i < Length; i++)
            {
                PdfCosObject otherItem = other.GetElement(i);
                PdfCosObject item = GetElement(i);
                if (!item.IsLogicalMatch(otherItem))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a bracketed text form with a space after each element; a name /A followed by a
        /// container numbered 7 prints as "[/A 7 0 R ]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            for (int i = 0; i < items.Count; i++)
            {
                PdfCosDictionaryContainer container = items[i] as PdfCosDictionaryContainer;
                if (container != null)
                {
                    // Falls back to ReadObjectNumber when SaveObjectNumber is zero, so an unnumbered
                    // container still prints a reference.
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0} 0 R ", new object[1]
                    {
                        (container.SaveObjectNumber != 0L) ? container.SaveObjectNumber : container.ReadObjectNumber
                    });
                }
                else
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0} ", new object[1]
                    {
                        items[i].ToString()
                    });
                }
            }
            sb.Append("]");
            return sb.ToString();
        }
    }
}
