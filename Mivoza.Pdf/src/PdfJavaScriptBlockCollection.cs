/*
 * Presents the document-level JavaScript name tree as a list of script blocks and mirrors each
 * edit into a flat array of name/dictionary pairs. The constructor flattens /Names /JavaScript
 * depth-first into that array and wraps each pair as a block whose Script is the pair's key
 * object. The overrides keep item i at positions 2i and 2i+1. InsertItem gives a generated name to
 * any block that arrives without one. Unlike the attachment collection, nothing here touches /AF.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf
{
	public class PdfJavaScriptBlockCollection : System.Collections.ObjectModel.Collection<PdfJavaScriptBlock>
	{
		private PdfCosArray m_namedJS;

		internal PdfJavaScriptBlockCollection(PdfCosDictionary cosContainer)
		{
		    PdfCosDictionary names = cosContainer[PdfNames.Names] as PdfCosDictionary;

			if (names != null)
			{
				PdfCosDictionary javaScript = names[PdfNames.JavaScript] as PdfCosDictionary;

				if (javaScript != null)
				{
					m_namedJS = FlattenNameTree(javaScript);
				}
			}

			if (m_namedJS == null)
			{
				m_namedJS = new PdfCosArray();
			}

			for(int i = 0; i < m_namedJS.Length; i += 2)
			{
                PdfCosDictionary dictionary = m_namedJS[i + 1] as PdfCosDictionary;
                // The array keeps the tree's dictionary, while the block wraps a new one that
                // shares only /JS with it; the pair's key string becomes the block's Script.
                PdfJavaScriptBlock script = new PdfJavaScriptBlock(dictionary);
                script.Script = m_namedJS[i] as PdfCosString;
                base.InsertItem(i / 2, script);
			}
		}

	    internal PdfCosArray CosContainer
	    {
            get
            {
                return m_namedJS;
            }
	    }

        private PdfCosArray FlattenNameTree(PdfCosDictionary cosContainer)
		{
			PdfCosArray namedContainer = new PdfCosArray();

			CollectNameTreeEntries(namedContainer, cosContainer);

			return namedContainer;
		}

		void CollectNameTreeEntries(PdfCosArray namedContainer, PdfCosDictionary cosContainer)
		{
			HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
			Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
			pending.Push(cosContainer);

			while (pending.Count > 0)
			{
				PdfCosDictionary node = pending.Pop();

				if (node == null || !visited.Add(node))
				{
					continue;
				}

				PdfCosArray names = node[PdfNames.Names] as PdfCosArray;

				if (names != null)
				{
	                // Length / 2 drops a trailing unpaired key, and a pair is kept only when the
	                // key is a string and the value a dictionary.
	                int max = names.Length / 2;                
					for (int i = 0; i < max ; i++)
					{
						PdfCosString keywords = names[2 * i] as PdfCosString;
						PdfCosDictionary scriptContainer = names[(2 * i) + 1] as PdfCosDictionary;

						if (keywords != null && scriptContainer != null)
						{                        
					        namedContainer.Add(keywords);
							namedContainer.Add(scriptContainer);
						}
					}
				}

				PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

				if (kids != null)
				{
					// Kids are pushed last to first so the first kid is visited first, keeping
					// names in tree order.
					for (int i = kids.Length - 1; i >= 0; i--)
					{
						PdfCosDictionary childDictionary = kids[i] as PdfCosDictionary;

						if (childDictionary != null)
						{
							pending.Push(childDictionary);
						}
					}
				}
			}
		}

		protected override void InsertItem(int index, PdfJavaScriptBlock newItem)
		{            
            // A block already in the list is ignored.
            if (base.IndexOf(newItem) == -1)
			{ 
                base.InsertItem(index, newItem);

                // Example: when Count is 2 after insertion, the name is the tick count followed by
                // "2".
                if (string.IsNullOrEmpty(newItem.Name))
                {
                    // The generated name is stored in the array and in the item's own Script string.
                    newItem.Script = new PdfCosString(DateTime.Now.Ticks.ToString() + base.Count.ToString());
                    m_namedJS.Insert(index * 2, newItem.Script);
                }
                else
                {
                    m_namedJS.Insert(index * 2, newItem.Script);
                }

                // The block's own dictionary goes into the array at 2*index+1, right after its
                // name.
                m_namedJS.Insert((index * 2) + 1, newItem.CosContainer);
				
			}
		}

		protected override void SetItem(int index, PdfJavaScriptBlock newItem)
		{
			base.SetItem(index, newItem);	
			
			// Item i keeps its name at 2i and its dictionary at 2i+1.
			m_namedJS[index * 2] = newItem.Script;
			m_namedJS[(index * 2) + 1] = newItem.CosContainer;			
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			// Removing 2i+1 before 2i keeps the key's position valid for the second removal.
			m_namedJS.RemoveAt((index * 2) + 1);			
			m_namedJS.RemoveAt(index * 2);			
		}

        protected override void ClearItems()
        {
            m_namedJS.Clear();
            base.ClearItems();            
        }

		internal void SortByName()
		{
			bool sorted = false;

			while (!sorted)
			{
				sorted = true;

				for (int i = 0; i < base.Count - 1; i++)
				{
					// CompareTo is culture-sensitive, unlike the ordinal attachment sort; base[i]
					// = ... still runs the overridden SetItem, so each swap rewrites the array
					// pair.
					if (base[i].Name.CompareTo(base[i + 1].Name) > 0)
					{
                        PdfJavaScriptBlock swap = base[i];
						base[i] = base[i + 1];
						base[i + 1] = swap;
						sorted = false;
					}
				}
			}
		}

        public void Add(string javaScript)
        {
            // Collection.Add calls the overridden InsertItem at the end index, so the pair is
            // appended to the array and a name is generated if the block has none.
            PdfJavaScriptBlock newItem = new PdfJavaScriptBlock();
            newItem.SourceCode = javaScript;
            base.Add(newItem);
        }

		public PdfJavaScriptBlock this[string name]
		{
			get 
			{
                PdfJavaScriptBlock result = null;

				for (int i = 0; i < base.Count; i++)
				{
					// Returns the first exact match, or null if none matches.
					if (base[i].Name == name)
					{
						result = base[i];
						break;
					}
				}

				return result;
			}
		}
	}
}
