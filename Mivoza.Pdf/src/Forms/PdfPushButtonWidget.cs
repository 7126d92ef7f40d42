using Mivoza.Pdf.Pcl;
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Annotations;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Defines properties and methods related to the PDF push button widget.
	/// </summary>
	public class PdfPushButtonWidget : PdfFieldWidget
	{
		/// <summary>
		/// Rollover caption appearance.
		/// </summary>
		PdfAnnotationAppearance m_rollover;

		/// <summary>
		/// Mouse down caption appearance.
		/// </summary>
		PdfAnnotationAppearance m_mousedown;

		/// <summary>
		/// Button icon.
		/// </summary>
		PdfFormXObject m_icon;

		/// <summary>
		/// Icon rectangle size.
		/// </summary>
		PdfSize m_iconsize;

		/// <summary>
		/// Initializes a new instance of the PdfPushButtonWidget class.
		/// </summary>
		public PdfPushButtonWidget()
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfPushButtonWidget class.
		/// </summary>
		/// <param name="rawInfo">A raw widget data.</param>
		internal PdfPushButtonWidget(PdfCosDictionary rawInfo)
			: base(rawInfo)
		{
		}

		/// <summary>
		/// Gets the push button that the current widget joins to.
		/// </summary>
		internal PdfPushButtonField PushButtonField
		{
			get
			{
				return this.Field as PdfPushButtonField;
			}
		}

		/// <summary>
		/// Gets or sets the rollover button caption appearance.
		/// </summary>
		public PdfAnnotationAppearance RolloverAppearance
		{
			get
			{
				return m_rollover;
			}
			set
			{
				if (m_rollover != value)
				{
					m_rollover = value;

					if (m_rollover != null)
					{
						// The rollover look is kept under /AP /R, next to the normal /N stream, so
						// /AP is created only when it is missing and existing entries are
						// preserved.
						PdfCosDictionary apDict = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
						if (apDict == null)
						{
							apDict = new PdfCosDictionary();
							this.AnnotationDictionary[PdfNames.AP] = apDict;
						}
						apDict[PdfNames.R] = m_rollover.ContentStreamContainer;
					}
					else
					{
						// Clearing removes only /R, and /AP itself is dropped once it is empty so
						// no empty dictionary is written.
						PdfCosDictionary apDict = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
						if (apDict != null)
						{
							apDict[PdfNames.R] = null;

							if (apDict.Count == 0)
							{
								this.AnnotationDictionary[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the button caption appearance when the button is pressed.
		/// </summary>
		public PdfAnnotationAppearance DownAppearance
		{
			get
			{
				return m_mousedown;
			}
			set
			{
				if (m_mousedown != value)
				{
					m_mousedown = value;

					if (m_mousedown != null)
					{
						// The pressed look is kept under /AP /D and shares the /AP dictionary with
						// /N and /R.
						PdfCosDictionary apDict = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
						if (apDict == null)
						{
							apDict = new PdfCosDictionary();
							this.AnnotationDictionary[PdfNames.AP] = apDict;
						}
						apDict[PdfNames.D] = m_mousedown.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary apDict = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
						if (apDict != null)
						{
							apDict[PdfNames.D] = null;

							// /AP is removed only when /D was its last entry.
							if (apDict.Count == 0)
							{
								this.AnnotationDictionary[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the button widget highlight mode.
		/// </summary>
		public PdfPushButtonHighlightMode HighlightMode
		{
			get
			{
				PdfPushButtonHighlightMode mode = PdfPushButtonHighlightMode.None;
				// An unknown or missing /H value reads as None.
				string m = this.AnnotationDictionary.GetStringValue("/H", string.Empty);
				switch (m)
				{
					case "/I":
						mode = PdfPushButtonHighlightMode.Invert;
						break;
					case "/O":
						mode = PdfPushButtonHighlightMode.Outline;
						break;
					case "/P":
						mode = PdfPushButtonHighlightMode.Push;
						break;
				}

				return mode;
			}
			set
			{
				// The name is built from the first letter of the enum name, e.g. Invert gives /I,
				// Outline /O and Push /P, so each member must start with a different letter for
				// the getter to map it back.
				this.AnnotationDictionary[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
			}
		}

		/// <summary>
		/// Gets or sets the button caption.
		/// </summary>
		public string Caption
		{
			get
			{
				string ca = string.Empty;

				PdfCosDictionary map = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
				if (map != null)
				{
					ca = map.GetStringValue("/CA", string.Empty);
				}

				return ca;
			}
			set
			{
				// A null or empty caption removes /CA rather than storing an empty string.
				if (!string.IsNullOrEmpty(value))
				{
					PdfCosDictionary map = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (map == null)
					{
						map = new PdfCosDictionary();
						this.AnnotationDictionary[PdfNames.MK] = map;
					}
					map[PdfNames.CA] = new PdfCosString(value);
				}
				else
				{
					PdfCosDictionary map = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (map != null)
					{
						map[PdfNames.CA] = null;

						// if map dictionary is empty then remove it
						if (map.Count == 0)
						{
							this.AnnotationDictionary[PdfNames.MK] = null;
						}
					}
				}

				// The appearance is rebuilt even when the caption has not changed.
				this.BuildNormalAppearance();
			}
		}

		/// <summary>
		/// Gets or sets the button icon.
		/// </summary>
		public PdfFormXObject Icon
		{
			get
			{
				return m_icon;
			}
			set
			{
				if (m_icon != value)
				{
					m_icon = value;

					if (m_icon != null)
					{
						// The icon's own width and height are used only when no size was set or
						// both sides are zero, so an explicit IconSize survives a change of icon.
						if (m_iconsize == null || (m_iconsize.Height == 0.0 && m_iconsize.Width == 0.0))
						{
							m_iconsize = new PdfSize(m_icon.Width, m_icon.Height);
						}

						PdfCosDictionary map = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
						if (map == null)
						{
							map = new PdfCosDictionary();
							this.AnnotationDictionary[PdfNames.MK] = map;
						}
						map[PdfNames.I] = value.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary map = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
						if (map != null)
						{
							map[PdfNames.I] = null;

							// if map dictionary is empty then remove it
							if (map.Count == 0)
							{
								this.AnnotationDictionary[PdfNames.MK] = null;
							}
						}
					}

					// The appearance is rebuilt only when the icon reference actually changes.
					this.BuildNormalAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the rectangle, in user space
		/// units, in which the icon is to be drawn.
		/// </summary>
		public PdfSize IconSize
		{
			get
			{
				return m_iconsize;
			}
			set
			{
				if (m_iconsize != value)
				{
					m_iconsize = value;
					this.BuildNormalAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the icon layout.
		/// </summary>
		public PdfPushButtonIconLayout IconLayout
		{
			get
			{
				PdfPushButtonIconLayout layout = PdfPushButtonIconLayout.NoIcon;
				PdfCosDictionary map = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
				if (map != null)
				{
					// A missing /TP reads as 0, which is cast to the icon layout enum.
					layout = (PdfPushButtonIconLayout)map.GetIntValue("/TP", 0);
				}

				return layout;
			}
			set
			{
				// The comparison reads through the getter, so with no /MK dictionary any value
				// other than NoIcon creates one.
				if (this.IconLayout != value)
				{
					PdfCosDictionary map = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (map == null)
					{
						map = new PdfCosDictionary();
						this.AnnotationDictionary[PdfNames.MK] = map;
					}
					map[PdfNames.TP] = new PdfCosNumber((int)value);

					this.BuildNormalAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the button content.
		/// </summary>
		public PdfStringHorizontalAlign Align
		{
			get
			{
				// A missing /Q reads as 1.
				return (PdfStringHorizontalAlign)this.AnnotationDictionary.GetIntValue("/Q", 1);
			}
			set
			{
				if (value != this.Align)
				{
					// The number is stored as a double and read back with GetIntValue, so enum
					// values must stay whole numbers.
					this.AnnotationDictionary[PdfNames.Q] = new PdfCosNumber((double)value);
					this.BuildNormalAppearance();
				}
			}
		}

		/// <summary>
		/// Connects the widget definition.
		/// Loads the normal, rollover and down appearances and the icon from the raw data.
		/// </summary>
		internal override void LoadNormalAppearance()
		{
			// The base class must connect first because the dictionaries below are read from
			// AnnotationDictionary.
			base.LoadNormalAppearance();

			// parse ap
			PdfCosDictionary apDict = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
			if (apDict != null)
			{
				// parse ap/n .. normal appearance
				PdfCosStream nStream = apDict[PdfNames.N] as PdfCosStream;
				if (nStream != null)
				{
					// Entries under /AP that are not streams are skipped and leave the matching
					// field unchanged.
					this.appearance = new PdfAnnotationAppearance(nStream);
				}

				// parse ap/r .. rollover appearance
				PdfCosStream rStream = apDict[PdfNames.R] as PdfCosStream;
				if (rStream != null)
				{
					m_rollover = new PdfAnnotationAppearance(rStream);
				}
				// parse ap/d .. down appearance
				PdfCosStream dStream = apDict[PdfNames.D] as PdfCosStream;
				if (dStream != null)
				{
					m_mousedown = new PdfAnnotationAppearance(dStream);
				}
			}

			// parse mk
			PdfCosDictionary mkDict = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
			if (mkDict != null)
			{
				// parse mk/i .. foreground icon
				PdfCosStream iStream = mkDict[PdfNames.I] as PdfCosStream;
				if (iStream != null)
				{
					m_icon = new PdfFormXObject(iStream);
				}
			}
		}

		/// <summary>
		/// Generates an appearance stream by using the current widget field's value.
		/// </summary>
		internal override void BuildNormalAppearance()
		{
			// No appearance is generated while StandardRectangle.IsEmpty is set.
			if (this.StandardRectangle.IsEmpty)
			{
				return;
			}

			PdfStandardRectangle rect = this.StandardRectangle;
			int rotation = this.Rotation;
			double width = rect.Width;
			double height = rect.Height;

			// A quarter or three-quarter turn swaps width and height so the appearance is drawn in
			// the unrotated frame, e.g. a 100x20 rectangle at 90 degrees gives a 20x100
			// appearance.
			switch (rotation)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					double temp = width;
					width = height;
					height = temp;
					break;
			}

			this.NormalAppearance = new PdfAnnotationAppearance(width, height);
			this.NormalAppearance.Graphics.ClearContent();

			PdfCosArray matrix = this.BuildFitMatrix();
			// The matrix from BuildFitMatrix is stored on the new /N stream, so it must be set
			// after NormalAppearance is replaced.
			this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

			this.SaveAppearance(this.appearance, "/N");
		}

		/// <summary>
		/// Saves the appearance for the specified state in the current widget instance.
		/// </summary>
		/// <param name="targetAppearance">Widget appearance which needs to be saved.</param>
		/// <param name="appearanceState">Type of appearance.</param>
		private void SaveAppearance(PdfAnnotationAppearance targetAppearance, string appearanceState)
		{
			double width = targetAppearance.Width;
			double height = targetAppearance.Height;

			this.DrawBackground(targetAppearance);

			// The offset holds left, bottom, right and top insets; the fill below covers the space
			// inside them, e.g. width 100 with insets 1 and 1 gives 98.
			double[] offset = this.DrawBorder(targetAppearance, appearanceState == "/D");
			Mivoza.Pdf.Pcl.ContentOperatorWriter.DrawRotatedRectangle(targetAppearance.Graphics.ContentStream.InternalStream, offset[0], offset[1],
				width - offset[0] - offset[2], height - offset[1] - offset[3], 0);
			Mivoza.Pdf.Pcl.ContentOperatorWriter.ClipNonZero(targetAppearance.Graphics.ContentStream.InternalStream);

			// set the caption text

			string caption = this.Caption;
			// With no font or no caption only the background and a centred icon are written and
			// the text object is never opened.
			if (this.Font == null || string.IsNullOrEmpty(caption))
			{
				if (this.m_icon != null && this.m_iconsize != null && this.m_iconsize.Width > 0 && this.m_iconsize.Height > 0 && this.IconLayout != PdfPushButtonIconLayout.NoIcon)
				{
					targetAppearance.Graphics.DrawFormXObject(this.m_icon, (targetAppearance.Width - this.m_iconsize.Width) / 2,
						(targetAppearance.Height - this.m_iconsize.Height) / 2, this.m_iconsize.Width, this.m_iconsize.Height);
				}
				targetAppearance.Graphics.CompressAndClose();
				return;
			}

			PdfFont captionFont = this.appearanceFont != null ? this.appearanceFont : this.Font;
			captionFont.RecordUsedText(caption);

			PdfCosDictionary resources = targetAppearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				targetAppearance.ContentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary fontDictionary = resources[PdfNames.Font] as PdfCosDictionary;
			if (fontDictionary == null)
			{
				fontDictionary = new PdfCosDictionary();
				resources[PdfNames.Font] = fontDictionary;
			}
			// The caption font is registered under its resource name so the font operator in the
			// stream can resolve it.
			fontDictionary[captionFont.BaseFontName] = captionFont.FontDictionary;

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			procSet.Add(PdfNames.Text);
			procSet.Add(PdfNames.ImageC);
			procSet.Add(PdfNames.ImageB);
			procSet.Add(PdfNames.ImageI);
			resources[PdfNames.ProcSet] = procSet;

			Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(targetAppearance.Graphics.ContentStream.InternalStream, "BT\n");

			string fontDef = this.BuildDefaultAppearance(captionFont, this.TextColor);
			// A font size of 0 is replaced with 10 and the font operator is regenerated with that
			// size.
			if (captionFont.Size == 0)
			{
				captionFont.Size = 10;
				fontDef = this.BuildDefaultAppearance(captionFont, this.TextColor);
			}
			Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(targetAppearance.Graphics.ContentStream.InternalStream, fontDef + "\n");

			// The caption is centred vertically; when the font is taller than the box it is set at
			// 1 instead of a negative value.
			double y = (height - this.Font.ScaledAscent) / 2;
			if (y < 0)
			{
				y = 1d;
			}

			// This default applies only to alignments not listed in the switch below.
			double x = (width - (offset[0] + 2) - (offset[1] + 2) - this.Font.GetTextWidth(caption)) / 2;

			switch (this.Align)
			{
				case PdfStringHorizontalAlign.Left:
				case PdfStringHorizontalAlign.Justified:
					// Left and justified text starts at twice the left inset, but never less than
					// 2.
					x = Math.Max(offset[0] * 2, 2);
					break;
				case PdfStringHorizontalAlign.Center:
					x = (width - this.Font.GetTextWidth(caption)) / 2;
					break;
				case PdfStringHorizontalAlign.Right:
					x = width - (offset[2] + 2) - this.Font.GetTextWidth(caption);
					break;
			}

			// The icon is drawn only when both its sides are positive; otherwise the caption alone
			// is placed.
			if (this.m_icon != null && this.m_iconsize != null && this.m_iconsize.Width > 0 && this.m_iconsize.Height > 0)
			{
				switch (this.IconLayout)
				{
					case PdfPushButtonIconLayout.NoIcon:
						break;
					case PdfPushButtonIconLayout.IconTop:
						{
							// The icon and the caption line are centred together as a block, and
							// the caption baseline is set just above the icon.
							double yTop = (height - this.Font.ScaledAscent - this.m_iconsize.Height) / 2;
							targetAppearance.Graphics.DrawFormXObject(this.m_icon, (targetAppearance.Width - this.m_iconsize.Width) / 2,
								yTop, this.m_iconsize.Width, this.m_iconsize.Height);
							y = yTop + this.m_iconsize.Height + 1;
						}
						break;
					case PdfPushButtonIconLayout.IconBottom:
						{
							// The icon sits one caption height plus 1 above the centred block, and
							// the caption goes below it.
							double yTop = (height - this.Font.ScaledAscent - this.m_iconsize.Height) / 2 + this.Font.ScaledAscent + 1;
							targetAppearance.Graphics.DrawFormXObject(this.m_icon, (targetAppearance.Width - this.m_iconsize.Width) / 2,
								yTop, this.m_iconsize.Width, this.m_iconsize.Height);
							y = yTop - this.Font.ScaledAscent;
						}
						break;
					case PdfPushButtonIconLayout.IconLeft:
						{
							double yleft = (height - this.m_iconsize.Height) / 2;
							switch (this.Align)
							{
								case PdfStringHorizontalAlign.Left:
								case PdfStringHorizontalAlign.Justified:
									targetAppearance.Graphics.DrawFormXObject(this.m_icon, x, yleft, this.m_iconsize.Width, this.m_iconsize.Height);
									// With left alignment the caption moves right by the icon
									// width plus a 1 unit gap.
									x += this.m_iconsize.Width + 1;
									break;
								case PdfStringHorizontalAlign.Center:
									targetAppearance.Graphics.DrawFormXObject(this.m_icon, x - (this.m_iconsize.Width / 2), yleft, this.m_iconsize.Width, this.m_iconsize.Height);
									x += (this.m_iconsize.Width / 2) + 1;
									break;
								case PdfStringHorizontalAlign.Right:
									targetAppearance.Graphics.DrawFormXObject(this.m_icon, x - this.m_iconsize.Width - 1, yleft, this.m_iconsize.Width, this.m_iconsize.Height);
									break;
							}
						}
						break;
					case PdfPushButtonIconLayout.IconRight:
						double yright = (height - this.m_iconsize.Height) / 2;

						switch (this.Align)
						{
							case PdfStringHorizontalAlign.Left:
							case PdfStringHorizontalAlign.Justified:
								targetAppearance.Graphics.DrawFormXObject(this.m_icon, x + this.Font.GetTextWidth(caption) + 1, yright, this.m_iconsize.Width, this.m_iconsize.Height);
								break;
							case PdfStringHorizontalAlign.Center:
								// Centred text is shifted left by half the icon width so the
								// caption and the icon stay centred as a pair.
								x -= this.m_iconsize.Width / 2;
								targetAppearance.Graphics.DrawFormXObject(this.m_icon, x + this.Font.GetTextWidth(caption) + 1, yright, this.m_iconsize.Width, this.m_iconsize.Height);
								break;
							case PdfStringHorizontalAlign.Right:
								x -= this.m_iconsize.Width;
								targetAppearance.Graphics.DrawFormXObject(this.m_icon, x + this.Font.GetTextWidth(caption) + 1, yright, this.m_iconsize.Width, this.m_iconsize.Height);
								break;
						}
						break;
					case PdfPushButtonIconLayout.IconOnly:
					case PdfPushButtonIconLayout.IconOverlay:
						targetAppearance.Graphics.DrawFormXObject(this.m_icon, (targetAppearance.Width - this.m_iconsize.Width) / 2,
							(targetAppearance.Height - this.m_iconsize.Height) / 2, this.m_iconsize.Width, this.m_iconsize.Height);
						break;
				}
			}

			// IconOnly writes no caption, but the text object opened above is still closed with
			// ET.
			if (this.IconLayout != PdfPushButtonIconLayout.IconOnly)
			{
				Mivoza.Pdf.Pcl.PdfTokenWriter.WriteNumbers(targetAppearance.Graphics.ContentStream.InternalStream,
					new double[] { x, y });  // Td
				Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(targetAppearance.Graphics.ContentStream.InternalStream, "Td\n");


				byte[] textComponent = captionFont.EncodeText(caption);
				targetAppearance.Graphics.ContentStream.InternalStream.Write(textComponent, 0, textComponent.Length);
				Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(targetAppearance.Graphics.ContentStream.InternalStream, " Tj\n");

				Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(targetAppearance.Graphics.ContentStream.InternalStream, "ET\n");
			}
			else
			{
				Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(targetAppearance.Graphics.ContentStream.InternalStream, "ET\n");
			}

			// The stream is closed last, after all text and icon operators have been written.
			targetAppearance.Graphics.CompressAndClose();
		}
	}
}
