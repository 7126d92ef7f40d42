using System;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf
{
	/// <summary>  
	/// <para>Represents an outline item. Outline item represents an anchor, which can take the user to another view of the document or can execute an action.</para>  
	/// <para>Outline items are always nested and can be collapsed or expanded.</para>  
	/// <para>Outline visual style may also be customized.</para>  
	/// </summary>
	public class PdfOutlineItem
	{
		private PdfCosDictionary outlineDictionary = null;
		private PdfOutlineItem parent = null;
		private PdfOutlineItemCollection items = null;
		private PdfAction action = null;
		private PdfDestination destination = null;


		/// <summary>  
		/// <para>Creates new instance of the <see cref="Mivoza.Pdf.PdfOutlineItem">PdfOutlineItem</see> class.</para>  
		/// </summary>
		public PdfOutlineItem()
			: this(new PdfCosDictionaryContainer())
		{
			// A new item starts with /Count 0. Expanded treats zero as expanded, so a new
			// childless item reads as expanded.
			outlineDictionary[PdfNames.Count] = new PdfCosNumber(0);
		}


		/// <exclude />  
		/// <summary>  
		/// Creates new instance of the <see cref="Mivoza.Pdf.PdfOutlineItem">PdfOutlineItem</see> class.  
		/// </summary>
		/// <param name="outlineDictionary"> PdfCosDictionary object.</param>
		internal PdfOutlineItem(PdfCosDictionary outlineDictionary)
		{
			// The child collection is created with this item as its parent, so children link their
			// /Parent to this dictionary.
			items = new PdfOutlineItemCollection(this);

			this.outlineDictionary = outlineDictionary;

			// /A and /Dest are read separately. The setters below keep only one of them, but a
			// loaded dictionary may hold both.
			if (outlineDictionary[PdfNames.A] != null)
			{
				action = PdfAction.CreateAction(outlineDictionary[PdfNames.A] as PdfCosDictionary);
			}
			if (outlineDictionary[PdfNames.Dest] != null)
			{
				PdfCosArray destArray = outlineDictionary[PdfNames.Dest] as PdfCosArray;
				if (destArray != null)
				{
					// A number as the first array element means a page index. Anything else is
					// taken as a direct page reference.
					if (destArray[0] is PdfCosNumber)
					{
						destination = new PdfPageNumberDestination(destArray);
					}
					else
					{
						destination = new PdfPageDirectDestination(destArray);
					}
				}
				else
				{
					// A string or a name both become a named destination. A name's value is
					// converted to a string, so writing it back stores a string.
					PdfCosString destString = outlineDictionary[PdfNames.Dest] as PdfCosString;
					if (destString != null)
					{
						destination = new PdfNamedDestination();
						(destination as PdfNamedDestination).NameObject = destString;
					}
					else
					{
						PdfCosName destName = outlineDictionary[PdfNames.Dest] as PdfCosName;
						if (destName != null)
						{
							destination = new PdfNamedDestination();
							(destination as PdfNamedDestination).NameObject = new PdfCosString(destName.Value);
						}
					}
				}
			}
		}


		/// <exclude />  
		internal PdfCosDictionary OutlineDictionary
		{
			get { return outlineDictionary; }
			set { outlineDictionary = value; }
		}


		/// <summary>  
		/// <para>Gets underlying cos dictionary.</para>  
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get { return outlineDictionary; }
		}


		/// <summary>  
		/// <para>Gets or sets title of the outline item.</para>  
		/// </summary>
		public string Title
		{
			get { return outlineDictionary.GetStringValue("/Title", null); }
			set
			{
				if (value == null)
				{
					outlineDictionary[PdfNames.Title] = null;
				}
				else
				{
					outlineDictionary[PdfNames.Title] = new PdfCosString(value);
				}
			}
		}


		/// <summary>  
		/// <para>Gets parent of this outline item.</para>  
		/// </summary>
		public PdfOutlineItem Parent
		{
			get { return parent; }
			internal set
			{
				if (value != parent)
				{
					parent = value;
					if (parent != null)
					{
						// /Parent always mirrors the parent field. Top-level items are given the
						// /Outlines dictionary by the collection instead.
						outlineDictionary[PdfNames.Parent] = parent.OutlineDictionary;
					}
					else
					{
						outlineDictionary[PdfNames.Parent] = null;
					}
				}
			}
		}


		/// <summary>  
		/// <para>Gets items collection of this outline item.</para>  
		/// </summary>
		public PdfOutlineItemCollection Items
		{
			get { return items; }
		}


		/// <summary>  
		/// <para>Gets or sets color associated with outline item.</para>  
		/// <para>Color is used to display outline items on the screen.</para>  
		/// </summary>
		public PdfRgbColor Color
		{
			get
			{
				// Only a 3-element /C array is read. A missing or malformed entry yields black.
				PdfCosArray colorArray = outlineDictionary[PdfNames.C] as PdfCosArray;
				if (colorArray != null && colorArray.Length == 3)
				{
					double[] colorCondition = colorArray.ToDoubleArray();
					// Components in the 0..1 range are scaled to bytes with rounding. For example,
					// 0.5 gives 255 * 0.5 + 0.5 = 128.
					return new PdfRgbColor((byte)(255 * colorCondition[0] + .5), (byte)(255 * colorCondition[1] + .5), (byte)(255 * colorCondition[2] + .5));
				}
				return new PdfRgbColor(0, 0, 0);
			}
			set
			{
				if (value != null)
				{
					outlineDictionary[PdfNames.C] = new PdfCosArray(value.ComponentValues);
				}
				else
				{
					outlineDictionary[PdfNames.C] = null;
				}
			}
		}


		/// <summary>  
		/// <para>Gets or sets visual style of the outline item.</para>  
		/// <para>Visual style is used to display outline item on the screen.</para>  
		/// </summary>
		public PdfOutlineItemVisualStyle VisualStyle
		{
			get
			{
				// Stored flags above 3 read back as 0.
				int val = outlineDictionary.GetIntValue("/F", 0);
				if (val > 3)
				{
					val = 0;
				}
				return (PdfOutlineItemVisualStyle)val;
			}
			set
			{
				if (value != VisualStyle)
				{
					int val = (int)value;
					// Out-of-range style values are written as 0.
					if (val < 0 || val > 3)
					{
						val = 0;
					}
					outlineDictionary[PdfNames.F] = new PdfCosNumber(val);
				}
			}
		}


		/// <summary>  
		/// <para>Gets or sets action associated with outline item.</para>  
		/// <para>Action is used to do something when outline item is activated.</para>  
		/// </summary>
		public PdfAction Action
		{
			get { return action; }
			set
			{
				if (action != value)
				{
					action = value;
					if (action == null)
					{
						outlineDictionary[PdfNames.A] = null;
					}
					else
					{
						// Action and destination exclude each other. Setting an action removes
						// /Dest and clears the destination field.
						outlineDictionary[PdfNames.A] = action.CosAction;
						outlineDictionary[PdfNames.Dest] = null;
						destination = null;
					}
				}
			}
		}


		/// <summary>  
		/// <para>Gets or sets destination than this outline item is connected with.</para>  
		/// <para>Destination is used to navigate user to the specific place in the document.</para>  
		/// </summary>
		public PdfDestination Destination
		{
			get { return destination; }
			set
			{
				if (destination != value)
				{
					destination = value;
					if (destination == null)
					{
						outlineDictionary[PdfNames.Dest] = null;
					}
					else
					{
						PdfNamedDestination nameDest = value as PdfNamedDestination;
						if (nameDest != null)
						{
							// A named destination is stored by its name string. Other destinations
							// store their own array.
							outlineDictionary[PdfNames.Dest] = nameDest.NameObject;
						}
						else
						{
							outlineDictionary[PdfNames.Dest] = destination.DestinationArray;
						}
						// Setting a destination removes /A and clears the action field.
						outlineDictionary[PdfNames.A] = null;
						action = null;
					}
				}
			}
		}


		/// <summary>  
		/// <para>Gets or sets the expanded state of this outline item.</para>  
		/// <para>If true this item is expanded, if false this item is collapsed.</para>  
		/// </summary>
		public bool Expanded
		{
			// The sign of /Count encodes the state: negative means collapsed. A count of 0 counts
			// as expanded.
			get { return OpenCount >= 0; }
			set
			{
				if (value != Expanded)
				{
					// Negating flips the state. For example, 3 becomes -3. With /Count 0, negation
					// yields 0 again, so a childless item cannot be collapsed this way.
					OpenCount = -OpenCount;
				}
			}
		}


		/// <exclude/>  
		internal int OpenCount
		{
			get { return outlineDictionary.GetIntValue("/Count", 0); }
			set
			{
				if (value != OpenCount)
				{
					// A new number is written only on change, so an unchanged count leaves the
					// dictionary untouched.
					outlineDictionary[PdfNames.Count] = new PdfCosNumber(value);
				}
			}
		}


		/// <summary>  
		/// <para>Returns the string representation of this outline item.</para>  
		/// </summary>
		/// <returns>String representation of this outline item.</returns>
		public override string ToString()
		{
			return Title;
		}
	}
}
