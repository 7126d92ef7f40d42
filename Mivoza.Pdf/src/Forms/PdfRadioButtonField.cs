using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Defines common properties and methods related to the PDF radio button field.
	/// </summary>
	public class PdfRadioButtonField : PdfField
	{
		/// <summary>
		/// Creates an instance of PdfRadioButtonField class.
		/// </summary>
		/// <param name="name">Radio button field name.</param>
		public PdfRadioButtonField(string name)
			: base(name)
		{
			this.InspectName(name);

			this.Type = PdfFieldType.RadioButton;

			this.CosFieldDictionary[PdfNames.FT] = PdfNames.Btn;
			this.CosFieldDictionary[PdfNames.T] = new PdfCosString(name);
			// A new group starts with no button selected.
			this.CosFieldDictionary[PdfNames.V] = PdfNames.Off;
			this.CosFieldDictionary[PdfNames.Kids] = new PdfCosArray();

			// Bit 16 of /Ff (value 1 << 15) marks the button field as a radio group.
			this.CosFieldDictionary[PdfNames.Ff] = new PdfCosNumber(1 << 15);

			this.CurrentParent = Mivoza.Pdf.Pcl.FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);
		}

		/// <summary>
		/// Creates an instance of PdfRadioButtonField class.
		/// </summary>
		/// <param name="name">Radio button field name.</param>
		/// <param name="dictionary">A raw data.</param>
		/// <param name="isRaw">Indicates if class is loaded from raw data.</param>
		internal PdfRadioButtonField(string name, PdfCosDictionary dictionary, bool isRaw)
			: base(name)
		{
			this.InspectName(name);

			this.Type = PdfFieldType.RadioButton;
			this.CosFieldDictionary = dictionary;

			if (isRaw)
			{
				this.name = name;
				// The raw field is read only when it comes from raw data; otherwise the given
				// dictionary is used as is.
				this.CurrentParent = Mivoza.Pdf.Pcl.FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);
			}

			this.InitField();
		}

		/// <summary>
		/// Gets or sets the value that indicates if in certain states user can not change back to off state.
		/// This flag does not apply to CheckBox widget fields.
		/// </summary>
		public bool NoToggleToOff
		{
			get
			{
				int value = this.FieldFlags;
				// Bit 15 of /Ff (value 1 << 14) is NoToggleToOff.
				return (value & 1 << 14) == 1 << 14;
			}
			set
			{
				int val = this.FieldFlags;

				if (value)
				{
					val |= 1 << 14;
				}
				else
				{
					val &= ~(1 << 14);
				}

				this.FieldFlags = val;
			}

		}

		/// <summary>
		/// Gets or sets the value that indicates if all emphasised radio buttons are selected in unison
		/// when some of them is changed by user.
		/// This flag does not apply to CheckBox widget fields.
		/// </summary>
		public bool RadiosInUnison
		{
			get
			{
				int value = this.FieldFlags;
				// Bit 26 of /Ff (value 1 << 25) is RadiosInUnison.
				return (value & 1 << 25) == 1 << 25;
			}
			set
			{
				int val = this.FieldFlags;

				if (value)
				{
					val |= (1 << 25);
				}
				else
				{
					val &= ~(1 << 25);
				}

				this.FieldFlags = val;
			}

		}

		/// <summary>
		/// Returns the number of the selected widget.
		/// The return value is -1 if no widget is selected.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				int val = -1;

				// The first checked widget wins, so if several are checked only the lowest index
				// is reported.
				for (int i = 0; i < this.Widgets.Count; i++)
				{
					PdfRadioButtonWidget rw = this.Widgets[i] as PdfRadioButtonWidget;
					if (rw.Checked)
					{
						val = i;
						break;
					}
				}

				return val;
			}
			set
			{
				// -1 is accepted and clears every widget; any other value must be a valid widget
				// index.
				if (value < -1 || value >= this.Widgets.Count)
				{
					throw new ArgumentOutOfRangeException("SelectedIndex", "SelectedIndex is out of range.");
				}

				if (value == -1)
				{
					this.Checked = false;
					return;
				}

				PdfRadioButtonWidget rw = this.Widgets[value] as PdfRadioButtonWidget;
				rw.Checked = true;
			}
		}

		/// <summary>
		/// Gets or sets the value of the selected widget.
		/// The value can be null or the value of /Off associated widgets which means no radio widget is selected.
		/// </summary>
		internal string SelectedValue
		{
			get
			{
				if (this.SelectedIndex != -1)
				{
					string val = (this.Widgets[this.SelectedIndex] as PdfCheckWidget).ExportValue;
					return val;
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Null or "Off" clears the selection.
				if (value == null || value == "Off")
				{
					this.SelectedIndex = -1;
					return;
				}

				bool valid = false;
				for (int i = 0; i < this.Widgets.Count; i++)
				{
					if ((this.Widgets[i] as PdfCheckWidget).ExportValue == value)
					{
						this.SelectedIndex = i;
						valid = true;
						break;
					}
				}

				if (!valid)
				{
					// An unknown non-empty value throws, while an empty string clears the
					// selection.
					if (value != string.Empty)
					{
						throw new ArgumentOutOfRangeException("SelectedValue", "Field \"" + this.Name + "\" does not contain the value \"" + value + "\"");
					}
					else
					{
						this.SelectedIndex = -1;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether all contained widgets are checked or not.
		/// </summary>
		public bool Checked
		{
			get
			{
				bool val = false;

				for (int i = 0; i < this.Widgets.Count; i++)
				{
					PdfRadioButtonWidget rw = this.Widgets[i] as PdfRadioButtonWidget;
					// True when any widget is checked, not all of them.
					val = val || rw.Checked;
				}

				return val;
			}
			set
			{
				for (int i = 0; i < this.Widgets.Count; i++)
				{
					PdfRadioButtonWidget rw = this.Widgets[i] as PdfRadioButtonWidget;
					rw.Checked = value;
				}
			}
		}

		/// <summary>
		/// Gets the field effective value.
		/// Returns the export value of the checked widget.
		/// If no widget is checked returns an empty string.
		/// </summary>
		protected override object GetFieldValue()
		{
			for (int i = 0; i < this.Widgets.Count; i++)
			{
				PdfRadioButtonWidget rw = this.Widgets[i] as PdfRadioButtonWidget;
				if (rw.Checked)
				{
					return rw.ExportValue;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Assigns the field effective value.
		/// </summary>
		/// <param name="value">A value to be assigned.</param>
		protected override void SetFieldValue(object value)
		{
			if (value == null)
			{
				this.Checked = false;
			}
			else
			{
				if (value.GetType() == typeof(bool))
				{
					this.Checked = (bool)value;
				}
				else
				{
					string val = value.ToString();

					// reset selected radio button
					this.Checked = false;

					for (int i = 0; i < this.Widgets.Count; i++)
					{
						PdfRadioButtonWidget rw = this.Widgets[i] as PdfRadioButtonWidget;
						if (rw.ExportValue == val)
						{
							rw.Checked = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Assigns the field default effective value.
		/// </summary>
		/// <param name="value">A value to be assigned.</param>
		protected override void SetFieldDefaultValue(object value)
		{
			string val = value != null ? value.ToString() : string.Empty;
			this.CosFieldDictionary[PdfNames.DV] = new PdfCosName(val);
		}

		/// <summary>
		/// Assigns the field widget appearance setting by using the given appearance data.
		/// </summary>
		/// <param name="settings">The appearance data to set the field widget appearance state.</param>
		internal override void ApplyFieldSettings(Mivoza.Pdf.Pcl.FdfFieldSettings settings)
		{
			bool val = this.ReadOnly;
			// ReadOnly is lifted only while the imported value is applied and is then restored to
			// its earlier state.
			this.ReadOnly = false;
			if (settings.Value.Length > 0)
			{
				// A leading slash on the imported name is stripped, e.g. "/Yes" becomes "Yes".
				int index = settings.Value.StartsWith("/") ? 1 : 0;
				this.SelectedValue = settings.Value.Substring(index);
			}
			this.ReadOnly = val;

			base.ApplyFieldSettings(settings);

			// FieldFlags takes priority; long.MaxValue means the setting is absent.
			if (settings.FieldFlags != long.MaxValue)
			{
				this.NoToggleToOff = (settings.FieldFlags & 1 << 14) == 1 << 14;
			}
			else
			{
				if (settings.SetFieldFlags != long.MaxValue)
				{
					this.NoToggleToOff = this.NoToggleToOff || (settings.SetFieldFlags & 1 << 14) == 1 << 14;
				}

				if (settings.ClearFieldFlags != long.MaxValue)
				{
					// Unlike the two checks above, bit 15 here turns NoToggleToOff off; without it
					// the SetFieldFlags result stays.
					this.NoToggleToOff = this.NoToggleToOff && (settings.ClearFieldFlags & 1 << 14) != 1 << 14;
				}
			}
		}

		/// <summary>
		/// Assigns the field widget action by using the given action data.
		/// </summary>
		/// <param name="data">The action data to set the field widget action.</param>
		internal override void ImportFieldValue(Mivoza.Pdf.Pcl.XfdfField data)
		{
			bool val = this.ReadOnly;
			this.ReadOnly = false;
			// The imported value must match a widget's export value, be null, "Off" or empty, or
			// the setter throws.
			this.SelectedValue = data.Value;
			this.ReadOnly = val;
		}
	}
}
