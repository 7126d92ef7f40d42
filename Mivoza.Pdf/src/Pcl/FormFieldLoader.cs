/*
 * Loads and normalizes a PDF's interactive form field tree. LoadFields walks the field array
 * recursively, decides which dictionaries are terminal fields, and turns each into a typed
 * PdfField through CreateField and GetFieldType. The other helpers work on raw COS dictionaries:
 * they split a merged field and widget, rebuild a dotted name as a parent chain, flatten inherited
 * entries into a standalone copy, and resolve the default appearance and font resources by
 * climbing /Parent links. SelectFontForText picks a font able to draw a value and shares the fonts
 * it creates through a cache the caller owns.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Forms;
namespace Mivoza.Pdf.Pcl;

/// <summary>
/// Auxiliary class with functions for loading PDF form fields from document.
/// </summary>
internal class FormFieldLoader
{
	public FormFieldLoader()
	{
	}

	/// <summary>
	/// Separates the widget part from a field. A dictionary with no /Kids, subtype /Widget and no
	/// /FT is already a pure widget and is returned itself. Otherwise the field gets a fresh /Kids
	/// array holding one new widget whose /Parent points back to it, and the annotation keys move
	/// across.
	/// </summary>
	internal static PdfCosDictionary SplitWidget(PdfCosDictionary field)
	{
		string text = field.GetStringValue("/Subtype", "");
		string text2 = field.GetStringValue("/FT", "");
		PdfCosDictionaryContainer pdfCosDictionaryContainer = null;
		// The /Kids read here only decides the branch, because the else branch replaces /Kids with
		// a new one-element array.
		PdfCosArray pdfCosArray = field[PdfNames.Kids] as PdfCosArray;
		if (pdfCosArray == null && text == "/Widget" && text2 == "")
		{
			pdfCosDictionaryContainer = field as PdfCosDictionaryContainer;
		}
		else
		{
			pdfCosArray = new PdfCosArray();
			field[PdfNames.Kids] = pdfCosArray;
			pdfCosDictionaryContainer = new PdfCosDictionaryContainer();
			// These preset /Type and /Subtype values stay only when the field lacks its own, since
			// the MoveEntry calls below overwrite them with the field's values.
			pdfCosDictionaryContainer[PdfNames.Type] = PdfNames.Annot;
			pdfCosDictionaryContainer[PdfNames.Subtype] = PdfNames.Widget;
			pdfCosDictionaryContainer[PdfNames.Parent] = field;
			pdfCosArray.Add(pdfCosDictionaryContainer);
			MoveEntry("/Type", field, pdfCosDictionaryContainer);
			MoveEntry("/Subtype", field, pdfCosDictionaryContainer);
			MoveEntry("/Rect", field, pdfCosDictionaryContainer);
			MoveEntry("/AP", field, pdfCosDictionaryContainer);
			MoveEntry("/AA", field, pdfCosDictionaryContainer);
			MoveEntry("/AS", field, pdfCosDictionaryContainer);
			MoveEntry("/F", field, pdfCosDictionaryContainer);
			MoveEntry("/MK", field, pdfCosDictionaryContainer);
			MoveEntry("/BS", field, pdfCosDictionaryContainer);
			MoveEntry("/P", field, pdfCosDictionaryContainer);
		}
		return pdfCosDictionaryContainer;
	}

	/// <summary>
	/// Moves one entry and does nothing when the key is absent, so the target keeps whatever value
	/// it already had for that key.
	/// </summary>
	private static void MoveEntry(string key, PdfCosDictionary source, PdfCosDictionary target)
	{
		PdfCosObject pdfCosObject = source[key];
		if (pdfCosObject != null)
		{
			source[key] = null;
			target[key] = pdfCosObject;
		}
	}

	/// <summary>
	/// Returns the first non-empty /DA found on the field or its ancestors, nearest first, or an
	/// empty string if none has one. For example, a widget without /DA whose parent has /DA yields
	/// the parent's string.
	/// </summary>
	internal static string FindDefaultAppearance(PdfCosDictionary field)
	{
		PdfCosDictionary container = field[PdfNames.Parent] as PdfCosDictionary;
		string text = field.GetStringValue("/DA", "");
		while (text == "" && container != null)
		{
			text = container.GetStringValue("/DA", "");
			container = container[PdfNames.Parent] as PdfCosDictionary;
		}
		return text;
	}

	/// <summary>
	/// Resolves a font dictionary by name in three stages. The first is the field's normal
	/// appearance stream resources (/AP /N /Resources /Font). The second is /DR /Font on the field
	/// and then each ancestor, trying the requested name, then /Helv, then /Helvetica. The last is
	/// a built Type1 dictionary for a few known names. Returns null if every stage fails.
	/// </summary>
	internal static PdfCosDictionary FindFontResource(PdfCosDictionary field, string fontName)
	{
		PdfCosDictionary pdfCosDictionary = null;
		PdfCosDictionary pdfCosDictionary2 = field[PdfNames.AP] as PdfCosDictionary;
		PdfCosDictionary pdfCosDictionary3;
		PdfCosDictionary pdfCosDictionary4;
		PdfCosDictionary pdfCosDictionary5;
		if (pdfCosDictionary2 != null && (pdfCosDictionary3 = pdfCosDictionary2[PdfNames.N] as PdfCosDictionary) != null && (pdfCosDictionary4 = pdfCosDictionary3[PdfNames.Resources] as PdfCosDictionary) != null && (pdfCosDictionary5 = pdfCosDictionary4[PdfNames.Font] as PdfCosDictionary) != null)
		{
			pdfCosDictionary = pdfCosDictionary5[fontName] as PdfCosDictionary;
		}
		// Because of these alternates, a name missing from every /DR can still return another
		// font. A request for /F1 on a tree whose /DR has only /Helv returns the /Helv dictionary.
		string[] array = new string[3] { fontName, "/Helv", "/Helvetica" };
		int i = 0;
		do
		{
			PdfCosDictionary container = field;
			// Skips the walk entirely when the appearance-stream lookup already succeeded, and the
			// following check then ends the do loop on its first pass.
			if (pdfCosDictionary == null)
			{
				while (container != null)
				{
					PdfCosDictionary pdfCosDictionary6 = container[PdfNames.DR] as PdfCosDictionary;
					if (pdfCosDictionary6 != null)
					{
						PdfCosDictionary pdfCosDictionary7 = pdfCosDictionary6[PdfNames.Font] as PdfCosDictionary;
						if (pdfCosDictionary7 != null)
						{
							pdfCosDictionary = pdfCosDictionary7.GetKeyValueAsDictionary(array[i], null);
						}
					}
					if (pdfCosDictionary != null)
					{
						break;
					}
					container = container[PdfNames.Parent] as PdfCosDictionary;
				}
			}
			if (pdfCosDictionary != null)
			{
				break;
			}
			i++;
		}
		while (i != array.Length);
		// The switch tests the requested name, not the alternates, so a name outside these cases
		// with no resource anywhere returns null.
		if (pdfCosDictionary == null)
		{
			switch (fontName)
			{
			case "/Arial":
			case "/ArialMT":
			case "/Helv":
			case "/Helvetica":
				pdfCosDictionary = new PdfCosDictionaryContainer();
				pdfCosDictionary[PdfNames.Type] = PdfNames.Font;
				pdfCosDictionary[PdfNames.Subtype] = PdfNames.Type1;
				pdfCosDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				pdfCosDictionary[PdfNames.BaseFont] = PdfNames.Helvetica;
				break;
			case "/Cour":
			case "/Courier":
				pdfCosDictionary = new PdfCosDictionaryContainer();
				pdfCosDictionary[PdfNames.Type] = PdfNames.Font;
				pdfCosDictionary[PdfNames.Subtype] = PdfNames.Type1;
				pdfCosDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				pdfCosDictionary[PdfNames.BaseFont] = PdfNames.Courier;
				break;
			}
		}
		return pdfCosDictionary;
	}

	/// <summary>
	/// Builds a standalone copy of a field with its inherited entries merged in, /Parent cleared
	/// and /T replaced by the full dotted name. Returns null when neither the field nor any
	/// ancestor visited has /FT.
	/// </summary>
	internal static PdfCosDictionary FlattenField(PdfCosDictionary field)
	{
		if (field == null)
		{
			return null;
		}
		PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer(field);
		pdfCosDictionaryContainer[PdfNames.Parent] = null;
		string text = field.GetStringValue("/T", "");
		string text2 = field.GetStringValue("/FT", "");
		PdfCosDictionary container = field[PdfNames.Parent] as PdfCosDictionary;
		while (container != null)
		{
			// /FT is read before the /T test, so an untitled ancestor still supplies the type even
			// though the walk stops there.
			if (text2 == "")
			{
				text2 = container.GetStringValue("/FT", "");
			}
			string text3 = container.GetStringValue("/T", "");
			if (text3 == "")
			{
				// An ancestor without /T ends the walk, so neither its name nor its other keys are
				// inherited.
				break;
			}
			if (text2 == "")
			{
				text2 = container.GetStringValue("/FT", "");
			}
			// Prefixes the ancestor's name. A field "city" under "address" under an untitled root
			// gives "address.city".
			text = ((text != "") ? (text3 + "." + text) : text3);
			string[] keys = container.Keys;
			foreach (string text4 in keys)
			{
				if (text4 == "/Kids" || text4 == "/Parent")
				{
					continue;
				}
				// Only keys the copy lacks are inherited, so the nearest dictionary that sets a
				// key wins, except for /AA handled below.
				if (pdfCosDictionaryContainer[text4] == null)
				{
					pdfCosDictionaryContainer[text4] = container[text4].Copy();
				}
				else if (text4 == "/AA" || container[PdfNames.AA] != null)
				{
					PdfCosDictionary pdfCosDictionary = pdfCosDictionaryContainer[PdfNames.AA] as PdfCosDictionary;
					if (pdfCosDictionary == null)
					{
						pdfCosDictionary = new PdfCosDictionary();
					}
					PdfCosDictionary pdfCosDictionary2 = container[PdfNames.AA] as PdfCosDictionary;
					string[] keys2 = pdfCosDictionary2.Keys;
					foreach (string key in keys2)
					{
						// Ancestor action triggers overwrite same-named triggers already in the
						// copy's /AA.
						pdfCosDictionary[key] = pdfCosDictionary2[key].Copy();
					}
					if (pdfCosDictionary.Count > 0)
					{
						pdfCosDictionaryContainer[PdfNames.AA] = pdfCosDictionary;
					}
				}
			}
			container = container[PdfNames.Parent] as PdfCosDictionary;
		}
		if (text2 != "")
		{
			pdfCosDictionaryContainer[PdfNames.T] = new PdfCosString(text);
		}
		else
		{
			pdfCosDictionaryContainer = null;
		}
		return pdfCosDictionaryContainer;
	}

	/// <summary>
	/// Adds one PdfField per terminal field found in the array and its descendants, with tracking
	/// off. Entries that are not dictionaries are skipped.
	/// </summary>
	internal static void LoadFields(PdfCosArray fieldArray, PdfFieldCollection fields)
	{
		for (int i = 0; i < fieldArray.Length; i++)
		{
			PdfCosDictionary pdfCosDictionary = fieldArray[i] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				continue;
			}
			PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;
			bool flag = pdfCosArray != null && pdfCosArray.Length != 0;
			if (flag)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosArray[0] as PdfCosDictionary;
				string text = pdfCosDictionary2.GetStringValue("/Subtype", "");
				string text2 = pdfCosDictionary2.GetStringValue("/T", "");
				// Only the first kid is checked. An untitled widget there means the kids are
				// widgets of this field, so the dictionary is created as a field instead of
				// recursed into.
				if (text == "/Widget" && text2.Length == 0)
				{
					flag = false;
				}
			}
			if (flag)
			{
				LoadFields(pdfCosArray, fields);
				continue;
			}
			PdfField field = CreateField(pdfCosDictionary, false);
			fields.AddWithoutSync(field);
		}
	}

	/// <summary>
	/// Turns a dotted /T into a chain of new parents and returns the topmost one. "a.b.c" leaves
	/// the field named "c" under a new "b" under a new "a", each holding a one-element /Kids. A
	/// name without dots returns the field itself unchanged.
	/// </summary>
	internal static PdfCosDictionary ExpandDottedName(PdfCosDictionary field)
	{
		string text = field.GetStringValue("/T", "");
		string[] array = text.Split('.');
		PdfCosDictionary pdfCosDictionary = field;
		field[PdfNames.T] = new PdfCosString(array[array.Length - 1]);
		for (int num = array.Length - 2; num >= 0; num--)
		{
			PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer();
			pdfCosDictionaryContainer[PdfNames.T] = new PdfCosString(array[num]);
			// This replaces any /Parent the field already had, so the returned root is detached
			// from the original tree.
			pdfCosDictionary[PdfNames.Parent] = pdfCosDictionaryContainer;
			PdfCosArray pdfCosArray = new PdfCosArray();
			pdfCosArray.Add(pdfCosDictionary);
			pdfCosDictionaryContainer[PdfNames.Kids] = pdfCosArray;
			pdfCosDictionary = pdfCosDictionaryContainer;
		}
		return pdfCosDictionary;
	}

	/// <summary>
	/// Builds the typed field for a dictionary. A missing or unrecognized /FT gives a plain
	/// PdfField built from the name alone, which does not receive the dictionary.
	/// </summary>
	internal static PdfField CreateField(PdfCosDictionary dictionary, bool track)
	{
		string text = dictionary.GetStringValue("/FT", "");
		int num = dictionary.GetIntValue("/Ff", 0);
		PdfFieldType fieldType = GetFieldType(text, num);
		string fieldName = dictionary.GetStringValue("/T", "");
		PdfField result = null;
		switch (fieldType)
		{
		case PdfFieldType.TextBox:
			result = new PdfTextBoxField(fieldName, dictionary, track);
			break;
		case PdfFieldType.PushButton:
			result = new PdfPushButtonField(fieldName, dictionary, track);
			break;
		case PdfFieldType.CheckBox:
			result = new PdfCheckBoxField(fieldName, dictionary, track);
			break;
		case PdfFieldType.RadioButton:
			result = new PdfRadioButtonField(fieldName, dictionary, track);
			break;
		case PdfFieldType.ComboBox:
			result = new PdfComboBoxField(fieldName, dictionary, track);
			break;
		case PdfFieldType.ListBox:
			result = new PdfListBoxField(fieldName, dictionary, track);
			break;
		case PdfFieldType.Signature:
			result = new PdfSignatureField(fieldName, dictionary, track);
			break;
		case PdfFieldType.Unknown:
			result = new PdfField(fieldName);
			break;
		}
		return result;
	}

	/// <summary>
	/// The conditions are mutually exclusive, so at most one assignment applies. For /Btn, bit
	/// 0x10000 means push button whatever bit 0x8000 says. Flags 0x18000 therefore give PushButton,
	/// 0x8000 gives RadioButton and 0 gives CheckBox. For /Ch, bit 0x20000 separates combo box from
	/// list box.
	/// </summary>
	private static PdfFieldType GetFieldType(string fieldType, int flags)
	{
		PdfFieldType result = PdfFieldType.Unknown;
		if (fieldType == "/Tx")
		{
			result = PdfFieldType.TextBox;
		}
		if (fieldType == "/Btn" && (flags & 0x10000) == 65536)
		{
			result = PdfFieldType.PushButton;
		}
		if (fieldType == "/Btn" && (flags & 0x10000) != 65536 && (flags & 0x8000) != 32768)
		{
			result = PdfFieldType.CheckBox;
		}
		if (fieldType == "/Btn" && (flags & 0x10000) != 65536 && (flags & 0x8000) == 32768)
		{
			result = PdfFieldType.RadioButton;
		}
		if (fieldType == "/Ch" && (flags & 0x20000) == 131072)
		{
			result = PdfFieldType.ComboBox;
		}
		if (fieldType == "/Ch" && (flags & 0x20000) != 131072)
		{
			result = PdfFieldType.ListBox;
		}
		if (fieldType == "/Sig")
		{
			result = PdfFieldType.Signature;
		}
		return result;
	}

	/// <summary>
	/// Picks a font that can show the given text. The text class decides between a TrueType
	/// replacement for standard fonts, one of three East Asian fonts, or the original font. Created
	/// fonts are cached in the shared dictionary under "Font:" plus the face name, so fields
	/// reuse one instance where the size allows; an empty text returns the input font.
	/// </summary>
	internal static Mivoza.Pdf.Graphics.PdfFont SelectFontForText(Mivoza.Pdf.Graphics.PdfFont font, string text, System.Collections.Generic.Dictionary<string, object> cache)
	{
		Mivoza.Pdf.Graphics.PdfFont result = font;
		if (!string.IsNullOrEmpty(text))
		{
			// Script values other than the four handled cases keep the input font.
			switch (TextLayoutHelper.DetectScript(text))
			{
			case 1:
			{
				Mivoza.Pdf.Graphics.PdfStandardFont pdfStandardFont = font as Mivoza.Pdf.Graphics.PdfStandardFont;
				if (pdfStandardFont != null)
				{
					// Standard faces other than the three listed fall back to this first
					// replacement name.
					string text2 = "Arial";
					switch (pdfStandardFont.FontFace)
					{
					case Mivoza.Pdf.Graphics.PdfStandardFontFace.Helvetica:
						text2 = "Arial";
						break;
					case Mivoza.Pdf.Graphics.PdfStandardFontFace.Courier:
						text2 = "Courier New";
						break;
					case Mivoza.Pdf.Graphics.PdfStandardFontFace.TimesRoman:
						text2 = "Times New Roman";
						break;
					}
					if (cache.ContainsKey("Font:" + text2) && cache["Font:" + text2] is Mivoza.Pdf.Graphics.PdfTrueTypeFont cachedFont && cachedFont.Size == font.Size)
					{
						// A cached font is reused only when its size matches this input font.
						result = cachedFont;
					}
					else
					{
						// If no installed font is found, result stays the input standard font.
						System.IO.Stream stream2 = FontProgram.FindInstalledFont(text2, 0);
						if (stream2 != null)
						{
							// The size given to the constructor is overridden at once by the input
							// font's size, which keeps the size check above meaningful for later
							// calls.
							result = new Mivoza.Pdf.Graphics.PdfTrueTypeFont(stream2, 10.0, true, true)
							{
								Size = font.Size
							};
							stream2 = null;
							cache["Font:" + text2] = result;
						}
					}
				}
				else
				{
					Mivoza.Pdf.Graphics.PdfTrueTypeFont pdfTrueTypeFont = font as Mivoza.Pdf.Graphics.PdfTrueTypeFont;
					// A TrueType font that cannot encode, or any other font type, is returned
					// unchanged.
					if (pdfTrueTypeFont != null && pdfTrueTypeFont.CanEncode)
					{
						// This cache entry is keyed only by base font name and is reused without
						// comparing sizes.
						if (cache.ContainsKey("Font:" + pdfTrueTypeFont.BaseFontName))
						{
							result = cache["Font:" + pdfTrueTypeFont.BaseFontName] as Mivoza.Pdf.Graphics.PdfTrueTypeFont;
						}
						else
						{
							result = pdfTrueTypeFont.RebuildFromFontFile();
							cache["Font:" + pdfTrueTypeFont.BaseFontName] = result;
						}
					}
				}
				break;
			}
			case 2:
				// A font whose Encoding is already a PdfIdentityEncoding is kept as is, so its own
				// East Asian setup is not replaced.
				if (font.Encoding != null && font.Encoding is PdfIdentityEncoding)
				{
					result = font;
				}
				else if (cache.ContainsKey("Font:HanyangSystemsGothicMedium") && (cache["Font:HanyangSystemsGothicMedium"] as PdfPclFont).Size == font.Size)
				{
					result = cache["Font:HanyangSystemsGothicMedium"] as PdfPclFont;
				}
				else
				{
					result = new PdfPclFont(PclFontId.HanyangSystemsGothicMedium, font.Size);
					cache["Font:HanyangSystemsGothicMedium"] = result;
				}
				break;
			case 3:
				if (font.Encoding != null && font.Encoding is PdfIdentityEncoding)
				{
					result = font;
				}
				else if (cache.ContainsKey("Font:SinoTypeSongLight") && (cache["Font:SinoTypeSongLight"] as PdfPclFont).Size == font.Size)
				{
					result = cache["Font:SinoTypeSongLight"] as PdfPclFont;
				}
				else
				{
					result = new PdfPclFont(PclFontId.SinoTypeSongLight, font.Size);
					cache["Font:SinoTypeSongLight"] = result;
				}
				break;
			case 4:
				if (font.Encoding != null && font.Encoding is PdfIdentityEncoding)
				{
					result = font;
				}
				else if (cache.ContainsKey("Font:KozMinProVIRegular") && (cache["Font:KozMinProVIRegular"] as PdfPclFont).Size == font.Size)
				{
					result = cache["Font:KozMinProVIRegular"] as PdfPclFont;
				}
				else
				{
					result = new PdfPclFont(PclFontId.KozMinProVIRegular, font.Size);
					cache["Font:KozMinProVIRegular"] = result;
				}
				break;
			}
		}
		return result;
	}

}
