using System;
using System.Globalization;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
	public class PdfCheckWidget : PdfFieldWidget
	{
		/// <summary>
		/// A new widget starts with export value "Yes" and optionIndex -1, so its on-state name is
		/// built from the export value.
		/// </summary>
		public PdfCheckWidget()
		{
			exportValue = "Yes";
			optionIndex = -1;
		}

		internal PdfCheckWidget(PdfCosDictionary widgetDictionary)
			: base(widgetDictionary)
		{
			// These defaults stay when /AP or /N is missing or holds only /Off.
			exportValue = "Yes";
			optionIndex = -1;

			PdfCosDictionary appearanceDictionary = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
			if (appearanceDictionary != null)
			{
				PdfCosDictionary normalAppearances = appearanceDictionary[PdfNames.N] as PdfCosDictionary;
				if (normalAppearances != null)
				{
					string[] stateNames = normalAppearances.Keys;
					foreach (string stateName in stateNames)
					{
						// Keys keep their leading slash, so /Off is compared with it and
						// Substring(1) strips it before unescaping; a key "/Yes" gives the export
						// value "Yes".
						if (stateName != "/Off")
						{
							exportValue = PdfSyntaxHelper.UnescapeName(stateName.Substring(1));

							// Every path ends with break, so only the first on-state key in Keys
							// order is used even when /N holds several.
							PdfCosDictionary parent = AnnotationDictionary[PdfNames.Parent] as PdfCosDictionary;
							if (parent == null)
							{
								break;
							}

							// /Opt is read from the parent field, and the array is kept so the
							// ExportValue setter can write the new value back into it.
							options = parent[PdfNames.Opt] as PdfCosArray;
							if (options == null)
							{
								break;
							}

							int index = -1;
							// With key "/1" and a three-entry /Opt, index is 1, the export value
							// becomes /Opt[1] and optionIndex is 1; with key "/Yes" the parse
							// fails and the export value stays "Yes" with optionIndex -1.
							if (!int.TryParse(exportValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) || index >= options.Length)
							{
								break;
							}

							exportValue = options.GetElementAsString(index);
							optionIndex = index;

							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives "/" plus the escaped export value, or "/" plus the /Opt index (such as "/1") when
		/// the widget was loaded from an /Opt-backed field.
		/// </summary>
		internal string OnStateName
		{
			get
			{
				string stateName = "";
				if (optionIndex == -1)
				{
					stateName = "/" + PdfSyntaxHelper.EscapeName(ExportValue);
				}
				else
				{
					stateName = "/" + optionIndex;
				}
				return stateName;
			}
		}

		internal string AppearanceState
		{
			get
			{
				// A widget with no /AS reads as "/Off", that is, unchecked.
				return AnnotationDictionary.GetStringValue("/AS", "/Off");
			}

			set
			{
				// Writes only on change. /V in the annotation dictionary is replaced only when it
				// is already present and non-empty, so a widget without its own /V does not gain
				// one.
				if (value != AppearanceState)
				{
					AnnotationDictionary[PdfNames.AS] = new PdfCosName(value);

					if (AnnotationDictionary.GetStringValue("/V", "") != "")
					{
						AnnotationDictionary[PdfNames.V] = new PdfCosName(value);
					}
				}
			}
		}

		public PdfCheckStyle CheckStyle
		{
			get
			{
				PdfCheckStyle style = PdfCheckStyle.Unknown;
				// The style is read from the /MK /CA caption; a missing /MK or an unmatched
				// caption yields Unknown.
				PdfCosDictionary appearanceCharacteristics = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
				if (appearanceCharacteristics != null)
				{
					string caption = appearanceCharacteristics.GetStringValue("/CA", "");
					if (caption == "4")
					{
						style = PdfCheckStyle.Check;
					}
					else if (caption == "l")
					{
						style = PdfCheckStyle.Circle;
					}
					else if (caption == "8"
						|| caption == "6"
						|| caption == "7")
					{
						style = PdfCheckStyle.Cross;
					}
					else if (caption == "u")
					{
						style = PdfCheckStyle.Diamond;
					}
					else if (caption == "n")
					{
						style = PdfCheckStyle.Square;
					}
					else if (caption == "H")
					{
						style = PdfCheckStyle.Star;
					}
				}

				return style;
			}

			set
			{
				// Any other style creates /MK when it is missing. The caption starts as "4", so a
				// value that matches no branch below is written the same as Check.
				if (value != PdfCheckStyle.Unknown)
				{
					PdfCosDictionary appearanceCharacteristics = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (appearanceCharacteristics == null)
					{
						appearanceCharacteristics = new PdfCosDictionary();
						AnnotationDictionary[PdfNames.MK] = appearanceCharacteristics;
					}

					string caption = "4";
					if (value == PdfCheckStyle.Check)
					{
						caption = "4";
					}
					else if (value == PdfCheckStyle.Circle)
					{
						caption = "l";
					}
					else if (value == PdfCheckStyle.Cross)
					{
						// Cross is always written back as "8", so a caption of "6" or "7" is not
						// kept once the style is set.
						caption = "8";
					}
					else if (value == PdfCheckStyle.Diamond)
					{
						caption = "u";
					}
					else if (value == PdfCheckStyle.Square)
					{
						caption = "n";
					}
					else if (value == PdfCheckStyle.Star)
					{
						caption = "H";
					}

					appearanceCharacteristics[PdfNames.CA] = new PdfCosString(caption);
				}
				else
				{
					// Unknown clears /CA and also drops /MK once that leaves it with no entries.
					PdfCosDictionary existingCharacteristics = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (existingCharacteristics != null)
					{
						existingCharacteristics[PdfNames.CA] = null;
						if (existingCharacteristics.Count == 0)
						{
							AnnotationDictionary[PdfNames.MK] = null;
						}
					}
				}

				// Runs after every set, Unknown included, so the drawn /N mark follows the new
				// style.
				BuildNormalAppearance();
			}
		}

		public string ExportValue
		{
			get
			{
				return exportValue;
			}

			// Without an /Opt index, the /N on-state key is renamed from the old export value to
			// the new one, carrying the same stream; /R and /D keys are not renamed. With an
			// index, the new string is written into the parent's /Opt entry and the state name
			// "/index" stays the same.
			set
			{
				if (exportValue == null || exportValue.Length == 0)
				{
					throw new ArgumentException("ExportValue cannot be null or an empty string for a check widget.");
				}

				if (optionIndex == -1)
				{
					// The old key is built before exportValue changes, because afterwards it could
					// not be recovered.
					string oldStateName = "/" + exportValue;
					exportValue = value;
					PdfCosDictionary appearanceDictionary = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
					if (appearanceDictionary != null)
					{
						PdfCosDictionary normalAppearances = appearanceDictionary[PdfNames.N] as PdfCosDictionary;
						if (normalAppearances != null)
						{
							PdfCosObject checkedAppearance = normalAppearances[oldStateName];
							normalAppearances.RemoveKey(oldStateName);
							normalAppearances["/" + exportValue] = checkedAppearance;
						}
					}
				}
				else
				{
					exportValue = value;
					options[optionIndex] = new PdfCosString(value);
				}
			}
		}

		public bool Checked
		{
			get
			{
				if (optionIndex == -1)
				{
					// Names are held decoded, so /AS holds the export value as it is.
					return AppearanceState == "/" + ExportValue;
				}

				// For /Opt-backed widgets the state name is the index, so /AS is compared with "/"
				// plus optionIndex instead of the export value.
				return AppearanceState == "/" + optionIndex;
			}

			set
			{
				// When this widget's field dictionary has no /T, its parent is used as the named
				// field, and /V is read and written there.
				PdfCosDictionary fieldDictionary = this.Field.CosFieldDictionary;
				if (fieldDictionary.GetStringValue("/T", "") == "")
				{
					fieldDictionary = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
				}

				// Checking first resets /V to /Off. It then turns on each widget with the same
				// export value and turns off every other one. For widgets with export values A, B,
				// A, checking an A widget turns both A widgets on, turns B off, and sets /V to /A.
				if (value)
				{
					fieldDictionary[PdfNames.V] = PdfNames.Off;

					for (int i = 0; i < Field.Widgets.Count; i++)
					{
						PdfCheckWidget widget = Field.Widgets[i] as PdfCheckWidget;
						if (widget.ExportValue == ExportValue)
						{
							// OnStateName is unescaped because names are held decoded; /V then
							// receives the same name that /AS now holds.
							widget.AppearanceState = PdfSyntaxHelper.UnescapeName(widget.OnStateName);
							fieldDictionary[PdfNames.V] = new PdfCosName(widget.AppearanceState);
						}
						else
						{
							widget.AppearanceState = "/Off";
						}
					}
				}
				else
				{
					// Unchecking turns off only the widgets that match this export value, and it
					// clears /V only when /V names their state, so a different selected value is
					// left in place.
					for (int i = 0; i < Field.Widgets.Count; i++)
					{
						PdfCheckWidget widget = Field.Widgets[i] as PdfCheckWidget;
						if (widget.ExportValue == ExportValue)
						{
							if (fieldDictionary.GetStringValue("/V", "") == widget.AppearanceState)
							{
								fieldDictionary[PdfNames.V] = PdfNames.Off;
							}

							widget.AppearanceState = "/Off";
						}
					}
				}
			}
		}

		/// <summary>
		/// Each appearance setter stores the object and writes its stream into /AP under the
		/// matching type and state (on-state name or /Off); null removes that entry. Nothing is
		/// written when the same reference is set again.
		/// </summary>
		public PdfAnnotationAppearance CheckedStateNormalAppearance
		{
			get
			{
				return appearance;
			}

			set
			{
				if (appearance != value)
				{
					appearance = value;
					UpdateAppearanceStream("/N", OnStateName, appearance);
				}
			}
		}

		public PdfAnnotationAppearance UncheckedStateNormalAppearance
		{
			get
			{
				return uncheckedNormalAppearance;
			}
			set
			{
				if (uncheckedNormalAppearance != value)
				{
					uncheckedNormalAppearance = value;
					UpdateAppearanceStream("/N", "/Off", uncheckedNormalAppearance);
				}
			}
		}

		public PdfAnnotationAppearance CheckedStateRolloverAppearance
		{
			get
			{
				return checkedRolloverAppearance;
			}
			set
			{
				if (checkedRolloverAppearance != value)
				{
					checkedRolloverAppearance = value;
					UpdateAppearanceStream("/R", OnStateName, checkedRolloverAppearance);
				}
			}
		}

		public PdfAnnotationAppearance UncheckedStateRolloverAppearance
		{
			get
			{
				return uncheckedRolloverAppearance;
			}

			set
			{
				if (uncheckedRolloverAppearance != value)
				{
					uncheckedRolloverAppearance = value;
					UpdateAppearanceStream("/R", "/Off", uncheckedRolloverAppearance);
				}
			}
		}

		public PdfAnnotationAppearance CheckedStateDownAppearance
		{
			get
			{
				return checkedDownAppearance;
			}

			set
			{
				if (checkedDownAppearance != value)
				{
					checkedDownAppearance = value;
					UpdateAppearanceStream("/D", OnStateName, checkedDownAppearance);
				}
			}
		}

		public PdfAnnotationAppearance UncheckedStateDownAppearance
		{
			get
			{
				return uncheckedDownAppearance;
			}

			set
			{
				if (uncheckedDownAppearance != value)
				{
					uncheckedDownAppearance = value;
					UpdateAppearanceStream("/D", "/Off", uncheckedDownAppearance);
				}
			}
		}

		/// <summary>
		/// appearanceType is one of "/N", "/R" or "/D". A non-null appearance creates /AP and its
		/// subdictionary as needed. A null one removes the state key and drops the subdictionary
		/// once it is empty, but /AP itself is kept.
		/// </summary>
		private void UpdateAppearanceStream(string appearanceType, string stateName, PdfAnnotationAppearance stateAppearance)
		{
			// Names are held decoded and encoded only when written, so the key is the decoded
			// state name, the same name that Checked writes to /AS.
			stateName = PdfSyntaxHelper.UnescapeName(stateName);

			if (stateAppearance != null)
			{
				PdfCosDictionary appearanceDictionary = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
				if (appearanceDictionary == null)
				{
					appearanceDictionary = new PdfCosDictionary();
					AnnotationDictionary[PdfNames.AP] = appearanceDictionary;
				}

				PdfCosDictionary stateAppearances = appearanceDictionary[appearanceType] as PdfCosDictionary;
				if (stateAppearances == null)
				{
					stateAppearances = new PdfCosDictionary();
					appearanceDictionary[appearanceType] = stateAppearances;
				}

				stateAppearances[stateName] = stateAppearance.ContentStreamContainer;
			}
			else 
			{
				PdfCosDictionary appearanceDictionary = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
				if (appearanceDictionary != null)
				{
					PdfCosDictionary stateAppearances = appearanceDictionary[appearanceType] as PdfCosDictionary;
					if (stateAppearances != null)
					{
						stateAppearances.RemoveKey(stateName);
						if (stateAppearances.Count == 0)
						{
							appearanceDictionary.RemoveKey(appearanceType);
						}
					}
				}
			}
		}

		/// <summary>
		/// Wraps the existing /N, /R and /D streams: /Off goes to the unchecked fields, and any
		/// other key to the checked ones. With several on keys the last one in Keys order wins.
		/// Entries that are not streams are skipped. IsModified is reset, so loading alone does not
		/// mark a stream as changed.
		/// </summary>
		internal override void LoadNormalAppearance()
		{
			PdfCosDictionary appearanceDictionary = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
			
			if (appearanceDictionary != null)
			{
				PdfCosDictionary normalAppearances = appearanceDictionary[PdfNames.N] as PdfCosDictionary;
				if (normalAppearances != null)
				{
					string[] normalStates = normalAppearances.Keys;
					foreach (string state in normalStates)
					{
						if (state == "/Off")
						{
							PdfCosStream uncheckedStream = normalAppearances[state] as PdfCosStream;
							if (uncheckedStream != null)
							{
								uncheckedNormalAppearance = new PdfAnnotationAppearance(uncheckedStream);
								uncheckedNormalAppearance.ContentStreamContainer.IsModified = false;
							}
						}
						else
						{
							PdfCosStream checkedStream = normalAppearances[state] as PdfCosStream;
							if (checkedStream != null)
							{
								appearance = new PdfAnnotationAppearance(checkedStream);
								appearance.ContentStreamContainer.IsModified = false;
							}
						}
					}
				}

				PdfCosDictionary rolloverAppearances = appearanceDictionary[PdfNames.R] as PdfCosDictionary;
				if (rolloverAppearances != null)
				{
					string[] rolloverStates = rolloverAppearances.Keys;
					foreach (string state in rolloverStates)
					{
						if (state == "/Off")
						{
							PdfCosStream uncheckedStream = rolloverAppearances[state] as PdfCosStream;
							if (uncheckedStream != null)
							{
								uncheckedRolloverAppearance = new PdfAnnotationAppearance(uncheckedStream);
								uncheckedRolloverAppearance.ContentStreamContainer.IsModified = false;
							}
						}
						else
						{
							PdfCosStream checkedStream = rolloverAppearances[state] as PdfCosStream;
							if (checkedStream != null)
							{
								checkedRolloverAppearance = new PdfAnnotationAppearance(checkedStream);
								checkedRolloverAppearance.ContentStreamContainer.IsModified = false;
							}
						}
					}
				}

				PdfCosDictionary downAppearances = appearanceDictionary[PdfNames.D] as PdfCosDictionary;
				if (downAppearances != null)
				{
					string[] downStates = downAppearances.Keys;
					foreach (string state in downStates)
					{
						if (state == "/Off")
						{
							PdfCosStream uncheckedStream = downAppearances[state] as PdfCosStream;
							if (uncheckedStream != null)
							{
								uncheckedDownAppearance = new PdfAnnotationAppearance(uncheckedStream);
								uncheckedDownAppearance.ContentStreamContainer.IsModified = false;
							}
						}
						else
						{
							PdfCosStream checkedStream = downAppearances[state] as PdfCosStream;
							if (checkedStream != null)
							{
								checkedDownAppearance = new PdfAnnotationAppearance(checkedStream);
								checkedDownAppearance.ContentStreamContainer.IsModified = false;
							}
						}
					}
				}
			}
		}

		internal override void BuildNormalAppearance()
		{
			// With an empty rectangle nothing is rebuilt and the existing streams stay.
			if (StandardRectangle.IsEmpty)
			{
				return;
			}

			PdfStandardRectangle rectangle = StandardRectangle;
			int rotation = Rotation;
			double width = rectangle.Width;
			double height = rectangle.Height;

			// A quarter-turn rotation swaps the form size: a 20 by 10 rectangle at 90 gives a 10
			// by 20 form, and the fit matrix maps it back onto the rectangle.
			switch (rotation)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					double swap = width;
					width = height;
					height = swap;
					break;
			}

			// Setting through the property places the new stream in /N under the on-state name
			// before it is drawn. The appearance field then refers to that same object, so the
			// drawing lands in the stored stream.
			CheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
			CheckedStateNormalAppearance.Graphics.ClearContent();
			// One fit matrix object is shared by the on and off streams. Only /N is rebuilt; /R
			// and /D are left as they are.
			PdfCosArray matrix = BuildFitMatrix();
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			DrawAppearance(appearance, "/N", true);

			UncheckedStateNormalAppearance = new PdfAnnotationAppearance(width, height);
			UncheckedStateNormalAppearance.Graphics.ClearContent();
			uncheckedNormalAppearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			DrawAppearance(uncheckedNormalAppearance, "/N", false);
		}

		private void DrawAppearance(PdfAnnotationAppearance stateAppearance, string appearanceType, bool drawCheckMark)
		{
			// Background first, then border, whose pressed form is asked for only with "/D", then
			// the mark for the on state. CompressAndClose runs last, after all drawing.
			DrawBackground(stateAppearance);
			double[] borders = DrawBorder(stateAppearance, appearanceType == "/D");

			if (drawCheckMark)
			{
				DrawCheckMark(stateAppearance, borders);
			}

			stateAppearance.Graphics.CompressAndClose();
		}

		private void DrawCheckMark(PdfAnnotationAppearance stateAppearance, double[] borders)
		{
			// The mark is inset 2 units past the border offsets the border step returned. For a 20
			// by 20 form with each border value 1, the corners are 3,3 and 17,17.
			PdfStandardRectangle markRectangle = new PdfStandardRectangle(borders[0] + 2d, borders[1] + 2d, stateAppearance.Width - borders[2] - 2d, stateAppearance.Height - borders[3] - 2d);
			PdfColor textColor = TextColor;
			// Nothing is drawn without a text color. The same color is set for both fill and
			// stroke, with components passed through doubleBuffer.
			if (textColor != null)
			{
				int colorComponents = textColor.GetComponents(doubleBuffer, 0);
				ContentOperatorWriter.SetFillColorSpace(stateAppearance.Graphics.ContentStream.InternalStream,textColor.ColorSpace.FamilyName);
				ContentOperatorWriter.SetFillColor(stateAppearance.Graphics.ContentStream.InternalStream, textColor.ColorSpace, doubleBuffer, 0, colorComponents);
				ContentOperatorWriter.SetStrokeColorSpace(stateAppearance.Graphics.ContentStream.InternalStream, textColor.ColorSpace.FamilyName);
				ContentOperatorWriter.SetStrokeColor(stateAppearance.Graphics.ContentStream.InternalStream, textColor.ColorSpace, doubleBuffer, 0, colorComponents);
				string checkPath = null;
				// Unknown matches no case, so only the color operators are written.
				switch (CheckStyle)
				{
					case PdfCheckStyle.Check:
						// For Check and Star, four matrices move the origin to the top-left of the
						// mark rectangle, scale the fixed path to its width and height, shift it
						// and flip y, so the literal path written next fills the rectangle.
						ContentOperatorWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1d, 0d, 0d, 1d, markRectangle.LLX, markRectangle.URY);
						ContentOperatorWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, markRectangle.Width / 11.83, 0d, 0d, markRectangle.Height / 11.426, 0d, 0d);
						ContentOperatorWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1d, 0d, 0d, 1d, -1.3007813, 1.4000387);
						ContentOperatorWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1d, 0d, 0d, -1d, 0d, 0d);
						checkPath = "12.867188 1.4000387 m 13.130859 1.85707 l 11.414063 3.0699606 9.8232422 4.6051168 8.3583984 6.4625387 c 6.8935547 8.3199606 5.8359375 10.139297 5.1855469 11.920547 c 4.7988281 12.175429 l 4.4648438 12.392226 4.1777344 12.609023 3.9375 12.82582 c 3.8964844 12.614882 3.7822266 12.275039 3.5947266 11.806289 c 3.3925781 11.305312 l 2.953125 10.221328 2.5825195 9.4640036 2.2807617 9.0333395 c 1.9790039 8.6026754 1.6523438 8.3697653 1.3007813 8.334609 c 1.7753906 7.9010153 2.1884766 7.6842184 2.5400391 7.6842184 c 3.0263672 7.6842184 3.5595703 8.3375387 4.1396484 9.6441793 c 4.4560547 10.347304 l 5.4931641 8.4898825 6.7456055 6.778945 8.2133789 5.2144918 c 9.6811523 3.6500387 11.232422 2.3785543 12.867188 1.4000387 c f ";
						PdfTokenWriter.WriteText(stateAppearance.Graphics.ContentStream.InternalStream,checkPath);
						break;
					case PdfCheckStyle.Circle:
						// Circle is an ellipse filling the mark rectangle.
						ContentOperatorWriter.DrawEllipse(stateAppearance.Graphics.ContentStream.InternalStream,markRectangle.LLX, markRectangle.LLY, markRectangle.Width, markRectangle.Height, 0d);
						ContentOperatorWriter.FillPath(stateAppearance.Graphics.ContentStream.InternalStream);
						break;
					case PdfCheckStyle.Cross:
						ContentOperatorWriter.SetLineWidth(stateAppearance.Graphics.ContentStream.InternalStream,1d);
						// Cross is both corner-to-corner diagonals, stroked at line width 1.
						ContentOperatorWriter.DrawLine(stateAppearance.Graphics.ContentStream.InternalStream,markRectangle.LLX, markRectangle.LLY, markRectangle.URX, markRectangle.URY);
						ContentOperatorWriter.DrawLine(stateAppearance.Graphics.ContentStream.InternalStream,markRectangle.LLX, markRectangle.URY, markRectangle.URX, markRectangle.LLY);
						ContentOperatorWriter.StrokePath(stateAppearance.Graphics.ContentStream.InternalStream);
						break;
					case PdfCheckStyle.Diamond:
						// Diamond joins the midpoints of the four sides and is filled.
						ContentOperatorWriter.MoveTo(stateAppearance.Graphics.ContentStream.InternalStream,markRectangle.LLX, markRectangle.LLY + markRectangle.Height / 2d);
						ContentOperatorWriter.LineTo(stateAppearance.Graphics.ContentStream.InternalStream,markRectangle.LLX + markRectangle.Width / 2d, markRectangle.URY);
						ContentOperatorWriter.LineTo(stateAppearance.Graphics.ContentStream.InternalStream,markRectangle.URX, markRectangle.LLY + markRectangle.Height / 2d);
						ContentOperatorWriter.LineTo(stateAppearance.Graphics.ContentStream.InternalStream,markRectangle.LLX + markRectangle.Width / 2d, markRectangle.LLY);
						ContentOperatorWriter.FillPath(stateAppearance.Graphics.ContentStream.InternalStream);
						break;
					case PdfCheckStyle.Square:
						// Square is the mark rectangle filled, with zero rotation.
						ContentOperatorWriter.DrawRotatedRectangle(stateAppearance.Graphics.ContentStream.InternalStream,markRectangle.LLX, markRectangle.LLY, markRectangle.Width, markRectangle.Height, 0d);
						ContentOperatorWriter.FillPath(stateAppearance.Graphics.ContentStream.InternalStream);
						break;
					case PdfCheckStyle.Star:
						ContentOperatorWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1d, 0d, 0d, 1d, markRectangle.LLX, markRectangle.URY);
						ContentOperatorWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, markRectangle.Width / 11.9, 0d, 0d, markRectangle.Height / 11.324, 0d, 0d);
						ContentOperatorWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1d, 0d, 0d, 1d, -1.7688802, 3.052578);
						ContentOperatorWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1d, 0d, 0d, -1d, 0d, 0d);
						string starPath = "7.71875 3.052578 m 9.1236982 7.3774481 l 13.66862 7.3774481 l 9.9954424 10.051928 l 11.400391 14.376797 l 7.71875 11.702318 l 4.0371094 14.376797 l 5.4420571 10.051928 l 1.7688802 7.3774481 l 6.3138022 7.3774481 l f";
						PdfTokenWriter.WriteText(stateAppearance.Graphics.ContentStream.InternalStream,starPath);
						break;
				}
			}
		}

		internal override string BuildDefaultAppearance(PdfFont font, PdfColor color)
		{
			string appearanceString = base.BuildDefaultAppearance(font, color);
			// With no font given, ZapfDingbats at size 0, which lets the font auto-size, is placed
			// before the base string.
			if (font == null)
			{
				appearanceString = "/ZapfDingbats 0 Tf " + appearanceString;
			}

			return appearanceString;
		}

		/// <summary>
		/// -1 means the on-state name comes from the export value; any other value is the position
		/// in options.
		/// </summary>
		private int optionIndex;
		/// <summary>
		/// Parent /Opt array, set only by the loading constructor and written to by the ExportValue
		/// setter when optionIndex is not -1.
		/// </summary>
		private PdfCosArray options;
		protected string exportValue;
		/// <summary>
		/// Cached state appearances, filled by LoadNormalAppearance or the setters; the checked
		/// normal appearance is held in appearance.
		/// </summary>
		private PdfAnnotationAppearance uncheckedNormalAppearance;
		private PdfAnnotationAppearance checkedRolloverAppearance;
		private PdfAnnotationAppearance uncheckedRolloverAppearance;
		private PdfAnnotationAppearance checkedDownAppearance;
		private PdfAnnotationAppearance uncheckedDownAppearance;
	}
}
