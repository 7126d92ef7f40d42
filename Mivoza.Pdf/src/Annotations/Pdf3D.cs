using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Represents 3-dimensional rendering
	/// </summary>
	public class Pdf3DRendering
	{
		private PdfCosDictionary dictionary;

		internal Pdf3DRendering(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}

		/// <summary>
		/// Initializes a new instance of the Pdf3DRendering class
		/// </summary>
		public Pdf3DRendering()
		{
			// A new render mode starts as Solid with opacity 0.5 and a crease angle of 45,
			// matching the getter defaults.
			dictionary = new PdfCosDictionaryContainer();

			dictionary[PdfNames.Type] = PdfNames._3DRenderMode;
			dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/Solid");
			dictionary[PdfNames.O] = new PdfCosNumber(0.5);
			dictionary[PdfNames.CV] = new PdfCosNumber(45);
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return dictionary; }
			set { dictionary = value; }
		}

		/// <summary>
		/// Gets or sets 3-dimensional rendering auxiliary color.
		/// This color is used to short being-processed object.
		/// If null returns default color.
		/// </summary>
		public PdfRgbColor AuxiliaryColor
		{
			get
			{
				PdfRgbColor result = null;

				PdfCosArray colorArray = dictionary[PdfNames.AC] as PdfCosArray;

				// Only a four-element array of colour space name plus R, G, B is read; any other
				// shape gives null.
				if (colorArray != null && colorArray.Length == 4)
				{
					byte r, g, b;

					// Components are stored in the range 0..1; scaling by 255 and adding 0.5
					// rounds to the nearest byte, e.g. 0.5 * 255 + 0.5 = 128.0, giving 128.
					r = (byte)(colorArray.GetElementAsNumber(1) * 255 + 0.5);
					g = (byte)(colorArray.GetElementAsNumber(2) * 255 + 0.5);
					b = (byte)(colorArray.GetElementAsNumber(3) * 255 + 0.5);

					result = new PdfRgbColor(r, g, b);
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					PdfCosArray colorArray = new PdfCosArray();
					colorArray.Add(PdfNames.DeviceRGB);
					// Converts each byte to the range 0..1, e.g. 128 / 255 is about 0.502; the
					// getter turns that back into 128.
					colorArray.Add(new PdfCosNumber(value.R / (double)255));
					colorArray.Add(new PdfCosNumber(value.G / (double)255));
					colorArray.Add(new PdfCosNumber(value.B / (double)255));

					dictionary[PdfNames.AC] = colorArray;
				}
				else
				{
					dictionary[PdfNames.AC] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a face color which is the color of planar model faces when lighting is enabled.
		/// If null, background color of document is used.
		/// </summary>
		public PdfRgbColor FaceColor
		{
			get
			{
				PdfRgbColor result = null;

				PdfCosArray colorArray = dictionary[PdfNames.FC] as PdfCosArray;

				// Same four-element rule as AuxiliaryColor: the first element is the colour space
				// name, and elements 1 to 3 are the R, G, B components.
				if (colorArray != null && colorArray.Length == 4)
				{
					byte r, g, b;

					r = (byte)(colorArray.GetElementAsNumber(1) * 255 + 0.5);
					g = (byte)(colorArray.GetElementAsNumber(2) * 255 + 0.5);
					b = (byte)(colorArray.GetElementAsNumber(3) * 255 + 0.5);

					result = new PdfRgbColor(r, g, b);
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					PdfCosArray colorArray = new PdfCosArray();
					colorArray.Add(PdfNames.DeviceRGB);
					colorArray.Add(new PdfCosNumber(value.R / (double)255));
					colorArray.Add(new PdfCosNumber(value.G / (double)255));
					colorArray.Add(new PdfCosNumber(value.B / (double)255));

					dictionary[PdfNames.FC] = colorArray;
				}
				else
				{
					dictionary[PdfNames.FC] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the rendering mode in which the model shall be displayed.
		/// </summary>
		public Pdf3DRenderingMode Mode
		{
			get
			{
				Pdf3DRenderingMode result = Pdf3DRenderingMode.Solid;

				// A missing /Subtype reads as /Solid, and an unrecognised name also falls through
				// to Solid.
				string matchingName = dictionary.GetStringValue("/Subtype", "/Solid");

				if (matchingName == "/Solid")
				{
					result = Pdf3DRenderingMode.Solid;
				}
				else if (matchingName == "/SolidWireframe")
				{
					result = Pdf3DRenderingMode.SolidWireframe;
				}
				else if (matchingName == "/Transparent")
				{
					result = Pdf3DRenderingMode.Transparent;
				}
				else if (matchingName == "/TransparentWireframe")
				{
					result = Pdf3DRenderingMode.TransparentWireframe;
				}
				else if (matchingName == "/BoundingBox")
				{
					result = Pdf3DRenderingMode.BoundingBox;
				}
				else if (matchingName == "/TransparentBoundingBox")
				{
					result = Pdf3DRenderingMode.TransparentBoundingBox;
				}
				else if (matchingName == "/TransparentBoundingBoxOutline")
				{
					result = Pdf3DRenderingMode.TransparentBoundingBoxOutline;
				}
				else if (matchingName == "/Wireframe")
				{
					result = Pdf3DRenderingMode.Wireframe;
				}
				else if (matchingName == "/ShadedWireframe")
				{
					result = Pdf3DRenderingMode.ShadedWireframe;
				}
				else if (matchingName == "/HiddenWireframe")
				{
					result = Pdf3DRenderingMode.HiddenWireframe;
				}
				else if (matchingName == "/Vertices")
				{
					result = Pdf3DRenderingMode.Vertices;
				}
				else if (matchingName == "/ShadedVertices")
				{
					result = Pdf3DRenderingMode.ShadedVertices;
				}
				else if (matchingName == "/Illustration")
				{
					result = Pdf3DRenderingMode.Illustration;
				}
				else if (matchingName == "/SolidOutline")
				{
					result = Pdf3DRenderingMode.SolidOutline;
				}
				else if (matchingName == "/ShadedIllustration")
				{
					result = Pdf3DRenderingMode.ShadedIllustration;
				}

				return result;
			}
			set
			{
				// The enum member name is written as the PDF name, so every member must be spelled
				// exactly like its PDF subtype for the getter to map it back.
				dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/" + value.ToString());
			}
		}

		/// <summary>
		/// Gets or sets the opacity of the model if transparency is enabled.
		/// </summary>
		public double Opacity
		{
			get
			{
				return dictionary.GetNumberValue("/O", 0.5);
			}
			set
			{
				// Opacity is clamped to 0..1, e.g. 1.7 is stored as 1.
				if (value < 0) value = 0;
				if (value > 1) value = 1;

				dictionary[PdfNames.O] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the crease which overrides the renderer and is used to decide when to stop smoothing two adjacent planar faces in the 3D model. Angular value in degrees.
		/// </summary>
		public double CreaseValue
		{
			get
			{
				return dictionary.GetNumberValue("/CV", 45);
			}
			set
			{
				// The crease angle is clamped to 0..360 degrees, e.g. -10 is stored as 0.
				if (value < 0) value = 0;
				if (value > 360) value = 360;

				dictionary[PdfNames.CV] = new PdfCosNumber(value);
			}
		}
	}

	/// <summary>
	/// Represents 3-dimensional stream
	/// </summary>
	public class Pdf3DStream
	{
		private PdfCosDictionary dictionary;
		private PdfJavaScriptBlock onInstantiate;
		private Pdf3DViewCollection views;
		private Pdf3DView defaultView;
		private Pdf3DAnimation animation;

		internal Pdf3DStream(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;

			// If a stream read from a file has no /VA array, an empty one is created and stored,
			// so that views added later reach the document.
			PdfCosArray views = dictionary[PdfNames.VA] as PdfCosArray;

			if (views == null)
			{
				views = new PdfCosArray();
				dictionary[PdfNames.VA] = views;
			}

			this.views = new Pdf3DViewCollection(views);

			// The animation wrapper is created only when /AN is a dictionary; otherwise Animation
			// stays null.
			PdfCosDictionary animation = dictionary[PdfNames.AN] as PdfCosDictionary;

			if (animation != null)
			{
				this.animation = new Pdf3DAnimation(animation);
			}
		}

		/// <summary>
		/// Initializes a new instance of the Pdf3DStream class
		/// </summary>
		public Pdf3DStream()
		{
			// The model data has to be a stream object, because Content casts it to PdfCosStream.
			dictionary = new PdfCosStream();
			dictionary[PdfNames.Type] = PdfNames._3D;
			dictionary[PdfNames.Subtype] = PdfNames.U3D;

			//create views
			PdfCosArray views = new PdfCosArray();
			dictionary[PdfNames.VA] = views;

			this.views = new Pdf3DViewCollection(views);
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return dictionary; }
			set { dictionary = value; }
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets a content.
		/// </summary>
		public byte[] Content
		{
			get
			{
				return ((dictionary as PdfCosStream).DecodedStream as PdfBlockStream).ToArray();
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("Content", "Content canot be null.");

				(dictionary as PdfCosStream).InternalStream = Mivoza.Pdf.Pcl.StreamFilters.FlateEncode(new System.IO.MemoryStream(value));
				// The stream is marked as Flate-encoded whenever new content is set.
				dictionary[PdfNames.Filter] = PdfNames.FlateDecode;
			}
		}

		/// <summary>
		/// Gets or sets OnInstantiate javascript.
		/// </summary>
		public PdfJavaScriptBlock OnInstantiate
		{
			get { return onInstantiate; }
			set
			{
				onInstantiate = value;

				if (onInstantiate != null)
				{
					// Only the /JS entry of the script action is stored, and only when it is a
					// dictionary; a string /JS becomes null through the as-cast.
					PdfCosDictionary jsScript = onInstantiate.CosContainer[PdfNames.JS] as PdfCosDictionary;
					dictionary[PdfNames.OnInstantiate] = jsScript;
				}
				else
				{
					dictionary[PdfNames.OnInstantiate] = null;
				}
			}
		}

		/// <summary>
		/// Read-only. Gets the collection of the 3-dimensional views.
		/// </summary>
		public Pdf3DViewCollection Views
		{
			get { return views; }
		}

		/// <summary>
		/// Gets or sets the default view.
		/// </summary>
		public Pdf3DView DefaultView
		{
			get
			{
				return defaultView;
			}
			set
			{
				defaultView = value;
				if (defaultView != null)
				{
					// DefaultView, DefaultViewIndex and DefaultViewName all write the same /DV
					// key, so the last setter called wins. Setting the index or the name does not
					// clear the cached defaultView field.
					dictionary[PdfNames.DV] = defaultView.CosDictionary;
				}
				else
				{
					dictionary[PdfNames.DV] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets default view index. If -1 default view is not set.
		/// </summary>
		public int DefaultViewIndex
		{
			get
			{
				// Returns -1 when /DV is missing or is not read as an integer.
				return dictionary.GetIntValue("/DV", -1);
			}
			set
			{
				dictionary[PdfNames.DV] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets default view name. If null name is not set. Name is used to get view from named views stored in AImodel.
		/// </summary>
		public string DefaultViewName
		{
			get
			{
				return dictionary.GetStringValue("/DV", null);
			}
			set
			{
				if (value != null)
				{
					dictionary[PdfNames.DV] = new PdfCosString(value);
				}
				else
				{
					dictionary[PdfNames.DV] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets 3-dimensional animation.
		/// </summary>
		public Pdf3DAnimation Animation
		{
			get { return animation; }
			set
			{
				animation = value;

				if (animation != null)
				{
					dictionary[PdfNames.AN] = animation.CosDictionary;
				}
				else
				{
					dictionary[PdfNames.AN] = null;
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Represents 3D view.
	/// </summary>
	public class Pdf3DView
	{
		private PdfCosDictionary dictionary;
		private Pdf3DProjection projection;
		private Pdf3DBackground background;
		private Pdf3DRendering renderMode;
		private Pdf3DLightingScheme lightingScheme;
		private Pdf3DCrossSectionCollection crossSections;
		private Pdf3DNodeCollection nodes;

		internal Pdf3DView(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;

			// Cross-sections and nodes wrap this same dictionary, so they read and write their
			// entries directly in the view.
			crossSections = new Pdf3DCrossSectionCollection(dictionary);
			nodes = new Pdf3DNodeCollection(dictionary);

			// Each sub-object is wrapped only when its entry is a dictionary; otherwise the
			// property stays null until it is set.
			PdfCosDictionary projection = dictionary[PdfNames.P] as PdfCosDictionary;

			if (projection != null)
			{
				this.projection = new Pdf3DProjection(projection);
			}

			PdfCosDictionary background = dictionary[PdfNames.BG] as PdfCosDictionary;

			if (background != null)
			{
				this.background = new Pdf3DBackground(background);
			}

			PdfCosDictionary renderMode = dictionary[PdfNames.RM] as PdfCosDictionary;

			if (renderMode != null)
			{
				this.renderMode = new Pdf3DRendering(renderMode);
			}

			PdfCosDictionary lightScheme = dictionary[PdfNames.LS] as PdfCosDictionary;

			if (lightScheme != null)
			{
				lightingScheme = new Pdf3DLightingScheme(lightScheme);
			}
		}

		/// <summary>
		/// Initializes a new instance of the Pdf3DView class
		/// </summary>
		public Pdf3DView()
		{
			dictionary = new PdfCosDictionaryContainer();
			dictionary[PdfNames.Type] = PdfNames._3DView;

			crossSections = new Pdf3DCrossSectionCollection(dictionary);
			nodes = new Pdf3DNodeCollection(dictionary);
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return dictionary; }
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets external name.
		/// </summary>
		public string ExternalName
		{
			get
			{
				return dictionary.GetStringValue("/XN", null);
			}
			set
			{
				// Clearing the name by passing null or empty is not allowed; it throws instead.
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException("ExternalName", "ExternalName cannot be null or empty.");
				dictionary[PdfNames.XN] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets internal name.
		/// </summary>
		public string InternalName
		{
			get
			{
				return dictionary.GetStringValue("/IN", null);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException("InternalName", "InternalName cannot be null or empty.");
				dictionary[PdfNames.IN] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets camera to world transformation matrix. Must contain 12 elements 
		/// or must be null to reset matrix to default value.
		/// </summary>
		public double[] CameraToWorldMatrix
		{
			get
			{
				double[] result = null;
				PdfCosArray matrix = dictionary[PdfNames.C2W] as PdfCosArray;

				if (matrix != null)
				{
					result = matrix.ToDoubleArray();
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					// A 12-element matrix is required. Setting it also sets /MS to /M, so that
					// this matrix is used to place the camera.
					if (value.Length != 12)
						throw new ArgumentOutOfRangeException("CameraToWorldMatrix", "CameraToWorldMatrix array must have 12 elements.");

					PdfCosArray matrix = new PdfCosArray(value);
					dictionary[PdfNames.C2W] = matrix;
					dictionary[PdfNames.MS] = PdfNames.M;
				}
				else
				{
					// Clears /MS together with the matrix, so no matrix-based camera setting is
					// left behind.
					dictionary[PdfNames.C2W] = null;
					dictionary[PdfNames.MS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets U3D path.
		/// </summary>
		public string U3DPath
		{
			get
			{
				return dictionary.GetStringValue("/U3DPath", null);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					dictionary[PdfNames.U3DPath] = null;
					dictionary[PdfNames.MS] = null;
				}
				else
				{
					dictionary[PdfNames.U3DPath] = new PdfCosString(value);
					// Selecting a U3D path switches /MS to /U3D, which overrides any earlier
					// matrix setting. A null or empty path clears /MS even if a matrix is still
					// present.
					dictionary[PdfNames.MS] = PdfNames.U3D;
				}
			}
		}

		/// <summary>
		/// Gets or sets the distance from the center of the model to the virtual camera. Must be 0 or positive.
		/// </summary>
		public double CenterOfOrbit
		{
			get
			{
				return dictionary.GetNumberValue("/CO", 0);
			}
			set
			{
				// The value is not checked, so the "0 or positive" rule in the summary is not
				// enforced here.
				dictionary[PdfNames.CO] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the projection.
		/// </summary>
		public Pdf3DProjection Projection
		{
			get
			{
				return projection;
			}
			set
			{
				projection = value;

				if (projection != null)
				{
					dictionary[PdfNames.P] = projection.CosDictionary;
				}
				else
				{
					dictionary[PdfNames.P] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the rendering background.
		/// </summary>
		public Pdf3DBackground Background
		{
			get { return background; }
			set
			{
				background = value;

				if (background != null)
				{
					dictionary[PdfNames.BG] = background.CosDictionary;
				}
				else
				{
					dictionary[PdfNames.BG] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the 3d render mode.
		/// </summary>
		public Pdf3DRendering RenderMode
		{
			get
			{
				return renderMode;
			}
			set
			{
				renderMode = value;

				if (renderMode != null)
				{
					dictionary[PdfNames.RM] = renderMode.CosDictionary;
				}
				else
				{
					dictionary[PdfNames.RM] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the lighting scheme.
		/// </summary>
		public Pdf3DLightingScheme LightingScheme
		{
			get { return lightingScheme; }
			set
			{
				lightingScheme = value;

				if (lightingScheme != null)
				{
					dictionary[PdfNames.LS] = lightingScheme.CosDictionary;
				}
				else
				{
					dictionary[PdfNames.LS] = null;
				}
			}
		}

		/// <summary>
		/// Gets the cross-sections of 3d view.
		/// </summary>
		public Pdf3DCrossSectionCollection CrossSections
		{
			get { return crossSections; }
		}

		/// <summary>
		/// Gets the collection of 3d nodes.
		/// </summary>
		public Pdf3DNodeCollection Nodes
		{
			get { return nodes; }
		}

		/// <summary>
		/// Gets or sets if node states is reset to its default values when the 3d animation is deactivated.
		/// </summary>
		public bool ResetNodes
		{
			get
			{
				return dictionary.GetBoolValue("/NR", false);
			}
			set
			{
				dictionary[PdfNames.NR] = new PdfCosBoolean(value);
			}
		}

		#endregion
	}

	/// <summary>
	/// Represents a collection of 3-dimensional views.
	/// </summary>
	public class Pdf3DViewCollection : System.Collections.ObjectModel.Collection<Pdf3DView>
	{
		private PdfCosArray views;

		internal Pdf3DViewCollection(PdfCosArray views)
		{
			this.views = views;

			// Entries that are not dictionaries are skipped, so after loading, this collection can
			// be shorter than the PDF array and indexes may no longer line up.
			for (int i = 0; i < views.Length; ++i)
			{
				PdfCosDictionary viewMap = views[i] as PdfCosDictionary;

				if (viewMap != null)
				{
					Pdf3DView view = new Pdf3DView(viewMap);
					Items.Add(view);
				}
			}
		}

		/// <summary>
		/// Inserts an item to the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The instance of Pdf3DView class which is to be placed in a 3D view collection.</param>
		protected override void InsertItem(int index, Pdf3DView newItem)
		{
			// Skips a view whose dictionary is already in the backing array, so the same view
			// cannot appear twice in the PDF array; the wrapper list is then left unchanged as
			// well, keeping both lists the same length.
			if (views.IndexOf(newItem.CosDictionary) == -1)
			{
				base.InsertItem(index, newItem);

				// Inserted at the same index as the wrapper list so that position i in this
				// collection always matches position i in the PDF array.
				views.Insert(index, newItem.CosDictionary);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, Pdf3DView newItem)
		{
			base.SetItem(index, newItem);

			// Keeps the PDF array slot in step with the replaced wrapper; unlike InsertItem, no
			// duplicate check is made here.
			views[index] = newItem.CosDictionary;
		}

		/// <summary>
		/// Removes the element at the specified index of the System.Collections.ObjectModel.Collection(T).
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The view must be fetched before base.RemoveItem, because afterwards the index points
			// at the next element.
			Pdf3DView removedItem = this[index];

			base.RemoveItem(index);

			// Removes the first matching dictionary from the PDF array; the wrapper list is
			// removed by index.
			views.Remove(removedItem.CosDictionary);
		}

		/// <summary>
        /// Removes all elements from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();

			views.Clear();
		}
	}
}
