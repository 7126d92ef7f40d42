using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf
{
	/// <summary>  
	/// <para>Defines output intent of the document.</para>  
	/// <para>Output intent define target print device characteristics.</para>  
	/// </summary>
	public class PdfOutputIntent
	{
		private PdfCosDictionary outputIntentDictionary = null;
		private PdfIccColorSpace destinationOutputProfile = null;


		/// <summary>  
		/// <para>Creates new instance of the <see cref="Mivoza.Pdf.PdfOutputIntent">PdfOutputIntent</see> class.</para>  
		/// </summary>
		public PdfOutputIntent()
			: this(new PdfCosDictionaryContainer())
		{
			// A new intent is typed as /OutputIntent and gets the identifier "Custom", because the
			// identifier setter rejects empty values.
			outputIntentDictionary[PdfNames.Type] = PdfNames.OutputIntent;
			OutputConditionIdentifier = "Custom";
		}


		/// <exclude />  
		internal PdfOutputIntent(PdfCosDictionary outputIntentDictionary)
		{
			this.outputIntentDictionary = outputIntentDictionary;
			PdfCosDictionary destProfileDict = outputIntentDictionary[PdfNames.DestOutputProfile] as PdfCosDictionary;
			if (destProfileDict != null)
			{
				// The profile dictionary is wrapped as [/ICCBased, dict] to build a colour space
				// from it. The setter stores element 1 back, matching this layout.
				PdfCosArray iccArray = new PdfCosArray();
				iccArray.Add(PdfNames.ICCBased);
				iccArray.Add(destProfileDict);
				destinationOutputProfile = new PdfIccColorSpace(iccArray);
			}
		}


		/// <exclude />  
		internal PdfCosDictionary OutputIntentDictionary
		{
			get { return outputIntentDictionary; }
			set { outputIntentDictionary = value; }
		}


		/// <summary>  
		/// <para>Gets or sets type of output intent.</para>  
		/// </summary>
		public PdfOutputIntentType Type
		{
			get
			{
				PdfOutputIntentType outputIntentType = PdfOutputIntentType.Unknown;
				// A missing or unrecognised /S reads as Unknown.
				string type = outputIntentDictionary.GetStringValue("/S", "");
				switch (type)
				{
					case "/GTS_PDFX":
						outputIntentType = PdfOutputIntentType.PdfX;
						break;
					case "/GTS_PDFA1":
						outputIntentType = PdfOutputIntentType.PdfA1;
						break;
				}
				return outputIntentType;
			}
			set
			{
				if (value == PdfOutputIntentType.Unknown)
				{
					// Unknown is rejected. Any other enum value without a case leaves /S
					// unchanged.
					throw new ArgumentOutOfRangeException("Type", "Output intent type cannot be unknown.");
				}
				switch (value)
				{
					case PdfOutputIntentType.PdfA1:
						outputIntentDictionary[PdfNames.S] = PdfNames.GTS_PDFA1;
						break;
					case PdfOutputIntentType.PdfX:
						outputIntentDictionary[PdfNames.S] = PdfNames.GTS_PDFX;
						break;
				}
			}
		}


		/// <summary>  
		/// <para>Gets or sets output condition.</para>  
		/// </summary>
		public string OutputCondition
		{
			get { return outputIntentDictionary.GetStringValue("/OutputCondition", null); }
			set
			{
				if (value == null)
				{
					outputIntentDictionary[PdfNames.OutputCondition] = null;
				}
				else
				{
					outputIntentDictionary[PdfNames.OutputCondition] = new PdfCosString(value);
				}
			}
		}


		/// <summary>  
		/// <para>Gets or sets output condition identifier.</para>  
		/// </summary>
		public string OutputConditionIdentifier
		{
			get { return outputIntentDictionary.GetStringValue("/OutputConditionIdentifier", null); }
			set
			{
				// Null and empty identifiers are both rejected.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("OutputConditionIdentified");
				}
				outputIntentDictionary[PdfNames.OutputConditionIdentifier] = new PdfCosString(value);
			}
		}


		/// <summary>  
		/// <para>Gets or sets output intent registry name.</para>  
		/// </summary>
		public string RegistryName
		{
			get { return outputIntentDictionary.GetStringValue("/RegistryName", null); }
			set
			{
				if (value == null)
				{
					outputIntentDictionary[PdfNames.RegistryName] = null;
				}
				else
				{
					outputIntentDictionary[PdfNames.RegistryName] = new PdfCosString(value);
				}
			}
		}


		/// <summary>  
		/// <para>Gets or sets additional output intent information.</para>  
		/// </summary>
		public string Info
		{
			get { return outputIntentDictionary.GetStringValue("/Info", null); }
			set
			{
				if (value == null)
				{
					outputIntentDictionary[PdfNames.Info] = null;
				}
				else
				{
					outputIntentDictionary[PdfNames.Info] = new PdfCosString(value);
				}
			}
		}


		/// <summary>  
		/// <para>Gets or sets ICC color space that matches characteristics of print device that intended to be used to print this document.</para>  
		/// </summary>
		public PdfIccColorSpace DestinationOutputProfile
		{
			get { return destinationOutputProfile; }
			set
			{
				destinationOutputProfile = value;
				if (destinationOutputProfile == null)
				{
					outputIntentDictionary[PdfNames.DestOutputProfile] = null;
				}
				else
				{
					// Only the profile dictionary at index 1 of the colour space array is stored,
					// not the whole array.
					outputIntentDictionary[PdfNames.DestOutputProfile] = destinationOutputProfile.ColorSpaceArray[1];
				}
			}
		}
	}
}
