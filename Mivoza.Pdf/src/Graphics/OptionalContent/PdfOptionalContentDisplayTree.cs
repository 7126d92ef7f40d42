/*
 * Models the Order array of optional content properties as a tree. Each node names either an
 * optional content group or a plain text label and can have child nodes. Reading walks a COS
 * array: dictionaries are resolved to groups through the group list, strings become label nodes,
 * and nested arrays become the children of the node read just before them. Writing goes the other
 * way: each node returns a small array that its parent collection splices into its own, so nesting
 * appears only where a node has children.
 */
using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Graphics.OptionalContent
{
    public class PdfOptionalContentDisplayTree
    {
        private PdfOptionalContentDisplayTreeNodeCollection items;

        public PdfOptionalContentDisplayTree()
        {
            this.items = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Example: [A [B C] "L" [D]] gives two top nodes, group A with children B and C, and label
        /// L with child D. Entries that are neither dictionaries, strings nor arrays are ignored. A
        /// dictionary with no matching group adds nothing and leaves lastNode unchanged, so a
        /// following array still goes to the earlier node.
        /// </summary>
        internal PdfOptionalContentDisplayTree(PdfCosArray cosOrderObject, PdfOptionalContentGroupList ocgList)
            : this()
        {
            PdfOptionalContentDisplayTreeNode lastNode = null;

            for (int i = 0; i < cosOrderObject.Length; i++)
            {
                PdfCosDictionaryContainer dict = cosOrderObject[i] as PdfCosDictionaryContainer;

                if (dict != null)
                {
                    PdfOptionalContentGroup ocg = ocgList.GetOptionalContentGroupForCosObject(dict);

                    if (ocg != null)
                    {
                        lastNode = new PdfOptionalContentDisplayTreeNode(ocg);
                        this.items.Add(lastNode);
                    }
                }

                PdfCosString label = cosOrderObject[i] as PdfCosString;

                if (label != null)
                {
                    lastNode = new PdfOptionalContentDisplayTreeNode(label.Value);
                    this.items.Add(lastNode);
                }

                PdfCosArray array = cosOrderObject[i] as PdfCosArray;

                if (array != null)
                {
                    if (lastNode != null)
                    {
                        // This assignment replaces any children set earlier, so with two arrays in
                        // a row after one node only the second array's nodes remain.
                        lastNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(array, ocgList);
                    }
                    else
                    {
                        // With no node before it, the array is parsed as its own collection and
                        // only its first top node is added; the rest of that collection is
                        // dropped.
                        PdfOptionalContentDisplayTreeNodeCollection nodeCollection = new PdfOptionalContentDisplayTreeNodeCollection(array, ocgList);
                        if (nodeCollection.Count > 0)
                        {
                            this.items.Add(nodeCollection[0]);
                        }
                    }
                }
            }
        }

        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get { return this.items; }
        }

        internal PdfCosArray BuildDisplayTreeCosObject()
        {
            return items.BuildCosObject();
        }
    }

    /// <summary>
    /// A node holds a label or a group, never both: each setter clears the other field and rejects
    /// null. Because the constructors go through these setters, exactly one of the two is set from
    /// the start.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNode
    {
        private string label;
        private PdfOptionalContentGroup group;
        private PdfOptionalContentDisplayTreeNodeCollection items;

        public PdfOptionalContentDisplayTreeNode(PdfOptionalContentGroup group)
        {
            Group = group;
            label = null;
            items = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        public PdfOptionalContentDisplayTreeNode(string label)
        {
            Label = label;
            group = null;
            items = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        public string Label
        {
            get { return label; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Label");
                }
                label = value;
                group = null;
            }
        }

        public PdfOptionalContentGroup Group
        {
            get { return group; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Group");
                }
                group = value;
                label = null;
            }
        }

        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get { return items; }
            // The internal setter lets the parsers replace a node's whole child collection at
            // once.
            internal set { items = value; }
        }

        /// <summary>
        /// Returns the entries this node adds to its parent's array, not a wrapper. A group gives
        /// [group] or [group [children]]. A label with children gives [[label children...]], with
        /// the label leading the nested array. A bare label gives [label].
        /// </summary>
        internal PdfCosArray BuildCosObject()
        {
            PdfCosArray cosArray = new PdfCosArray();

            if (group != null)
            {
                cosArray.Add(group.CosObject);
                if (items.Count > 0)
                {
                    cosArray.Add(items.BuildCosObject());
                }
            }
            else
            {
                if (items.Count > 0)
                {
                    // The children's entries are copied one by one into the same array as the
                    // label rather than nested, so the label stays the first element of that
                    // array.
                    PdfCosArray intArray = new PdfCosArray();
                    intArray.Add(new PdfCosString(label));
                    PdfCosArray cosChildObj = items.BuildCosObject();
                    for (int i = 0; i < cosChildObj.Length; i++)
                    {
                        intArray.Add(cosChildObj[i]);
                    }

                    cosArray.Add(intArray);
                }
                else
                {
                    cosArray.Add(new PdfCosString(label));
                }
            }

            return cosArray;
        }
    }

    /// <summary>
    /// Adding a node that is already present is silently ignored; the other overrides only defer to
    /// the base class.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNodeCollection : Collection<PdfOptionalContentDisplayTreeNode>
    {
        public PdfOptionalContentDisplayTreeNodeCollection()
        {

        }

        /// <summary>
        /// Parses a nested Order array. A string in the first slot is taken as the array's heading:
        /// it becomes a label node, and every later entry goes into that label's Nodes. Example:
        /// ["L" A [B]] yields one label L with child A, and B under A. Strings in later slots only
        /// add sibling label nodes.
        /// </summary>
        internal PdfOptionalContentDisplayTreeNodeCollection(PdfCosArray cosOrderObject, PdfOptionalContentGroupList ocgList)
        {
            PdfOptionalContentDisplayTreeNodeCollection currentNodeCollection = this;
            PdfOptionalContentDisplayTreeNode lastNode = null;

            for (int i = 0; i < cosOrderObject.Length; i++)
            {
                PdfCosDictionaryContainer dict = cosOrderObject[i] as PdfCosDictionaryContainer;

                if (dict != null)
                {
                    PdfOptionalContentGroup ocg = ocgList.GetOptionalContentGroupForCosObject(dict);

                    if (ocg != null)
                    {
                        lastNode = new PdfOptionalContentDisplayTreeNode(ocg);
                        currentNodeCollection.Add(lastNode);
                    }
                }

                PdfCosString label = cosOrderObject[i] as PdfCosString;

                if (label != null)
                {
                    lastNode = new PdfOptionalContentDisplayTreeNode(label.Value);
                    currentNodeCollection.Add(lastNode);
                    if (i == 0)
                    {
                        currentNodeCollection = lastNode.Nodes;
                    }
                }

                PdfCosArray array = cosOrderObject[i] as PdfCosArray;

                if (array != null)
                {
                    if (lastNode != null)
                    {
                        lastNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(array, ocgList);
                    }
                }
            }
        }

        protected override void InsertItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            // IndexOf uses the collection's equality test, so inserting a node already held adds
            // nothing and raises no exception.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        protected override void SetItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            base.SetItem(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
        }

        /// <summary>
        /// Concatenates the arrays returned by each node, in order, into one flat array; an empty
        /// collection gives an empty array.
        /// </summary>
        internal PdfCosArray BuildCosObject()
        {
            PdfCosArray cosArray = new PdfCosArray();

            for (int i = 0; i < this.Count; i++)
            {
                PdfCosArray childArray = this[i].BuildCosObject();
                for (int j = 0; j < childArray.Length; j++)
                {
                    cosArray.Add(childArray[j]);
                }
            }

            return cosArray;
        }
    }
}
