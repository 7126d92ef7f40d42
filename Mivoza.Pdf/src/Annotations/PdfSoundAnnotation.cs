using System;
using System.IO;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Represents the sound annotation.
	/// </summary>
	public class PdfSoundAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Sound stream held in the annotation's /Sound entry; the audio properties below read and
		/// write this stream's keys.
		/// </summary>
		private PdfCosStream soundStream;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSoundAnnotation"/> class.
		/// </summary>
		public PdfSoundAnnotation() 
			: base()
		{
			// The default icon name is Note, and the default rectangle is 20 by 20 units with its
			// corner at the origin.
			this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.Sound;
			this.AnnotationDictionary[PdfNames.Name] = PdfNames.Note;
			this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[]{ 0, 0, 20, 20 });
			// A three-element zero array is an RGB black icon colour.
			this.AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[3]);
			
			soundStream = new PdfCosStream();
			// Stored in the dictionary before /Type is set, so the dictionary and the field refer
			// to the same stream object.
			this.AnnotationDictionary[PdfNames.Sound] = soundStream;
			soundStream[PdfNames.Type] = PdfNames.Sound;
			
			this.annotationType = PdfAnnotationType.Sound;
			this.NoZoom = true;
			this.NoRotate = true;
			this.Print = true;	
			
			// Builds the initial appearance only after every key it may read has been set.
			this.BuildNormalAppearance();
		}

		/// <summary>
		/// Wraps an existing dictionary, so no appearance is regenerated and existing entries are
		/// kept.
		/// </summary>
		internal PdfSoundAnnotation(PdfCosDictionary dictionary)
			:base(dictionary)
		{
			this.annotationType = PdfAnnotationType.Sound;
			
			// A missing or non-stream /Sound entry is replaced with an empty stream, so the audio
			// properties never see a null field.
			soundStream = this.AnnotationDictionary[PdfNames.Sound] as PdfCosStream;
			if (soundStream == null)
			{
				soundStream = new PdfCosStream();
				this.AnnotationDictionary[PdfNames.Sound] = soundStream;
			}	
			// Runs for both branches, so a loaded stream always carries /Type /Sound.
			soundStream[PdfNames.Type] = PdfNames.Sound;
		}	

		/// <summary>
		/// Gets or sets the sound icon name.
		/// </summary>
		/// <exception cref="ArgumentNullException">The specified value is null.</exception>
		public string IconName
		{
			get
			{
				// Names are stored with a leading slash, which Substring(1) strips; a "/" default
				// gives an empty string here.
				string iconName = this.AnnotationDictionary.GetStringValue("/Name", "/").Substring(1);
				return PdfSyntaxHelper.UnescapeName(iconName);
			}	

			set
			{
				// An empty string is rejected with the same exception as null.
				if (value == null || value == "")
				{
					throw new ArgumentNullException("Name");
				}	
				else if (value != this.IconName)
				{
					// A recognised name is stored as given and the appearance is redrawn; any
					// other name is passed through EscapeName and the appearance is left
					// unchanged.
					if (Enum.IsDefined(typeof(PdfSoundAnnotationName), value))
					{
						this.AnnotationDictionary[PdfNames.Name] = new PdfCosName("/" + value);
						this.BuildNormalAppearance();
					}	
					else
					{
						 this.AnnotationDictionary[PdfNames.Name] = new PdfCosName("/" + PdfSyntaxHelper.EscapeName(value));
					}	
				}	
			}	
		}

		/// <summary>
		/// Gets or sets the color of the sound icon.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The specified color space is invalid.</exception>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor interiorColor = null;
				
				PdfCosArray color = this.AnnotationDictionary[PdfNames.C] as PdfCosArray;
				if (color != null)
				{
					// The array length selects the colour space: 1 is gray, 3 is RGB, 4 is CMYK.
					// Any other length gives null.
					double[] col = color.ToDoubleArray();
					switch (col.Length)
					{
						case 1:
							interiorColor = new PdfGrayColor(col[0]);
							break;
						case 3:
							// Components are scaled to bytes with rounding; for example, 0.5
							// becomes (byte)(128.0) = 128.
							interiorColor = new PdfRgbColor((byte) (255 * col[0] + 0.5), (byte) (255 * col[1] + 0.5), (byte) (255 * col[2] + 0.5));
							break;
						case 4:
							interiorColor = new PdfCmykColor(col[0], col[1], col[2], col[3]);							
							break;
						default:
							break;
					}	
				}	
		 
				return interiorColor;
			}	

			set 
			{
				if (value != null)
				{
					if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && 
						(value.ColorSpace.Type != PdfColorSpaceType.Rgb) && 
						(value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
					{
						throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
					}	
            
					double[] col = value.ComponentValues;                    
					this.AnnotationDictionary[PdfNames.C] = new PdfCosArray(col);
				}	
				else
				{
					// Setting null removes /C, and the getter then returns null.
					this.AnnotationDictionary[PdfNames.C] = null;
				}	

				this.BuildNormalAppearance();
			}	
		}	

		/// <summary>
		/// Gets or sets the color of the sound icon outline.
		/// </summary>
		/// <exception cref="ArgumentNullException">The specified value is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">The specified color space is invalid.</exception>
		public PdfColor OutlineColor
		{
			get
			{
				// Returns black when no outline colour is stored or the stored length is not 1, 3
				// or 4.
				PdfColor outlineColor = new PdfRgbColor(0, 0, 0);
				
				// The outline colour is kept under a custom key rather than a standard annotation
				// key.
				PdfCosArray color = this.AnnotationDictionary["/XFPDF:OC"] as PdfCosArray;
				if (color != null)
				{
					double[] col = color.ToDoubleArray();
					switch (col.Length)
					{
						case 1:
							outlineColor = new PdfGrayColor(col[0]);
							break;
						case 3:
							outlineColor = new PdfRgbColor((byte) (255 * col[0] + 0.5), (byte) (255 * col[1] + 0.5), (byte) (255 * col[2] + 0.5));
							break;
						case 4:
							outlineColor = new PdfCmykColor(col[0], col[1], col[2], col[3]);							
							break;
						default:
							break;
					}	
				}	
				
				return outlineColor;
			}	
			set 
			{	  
				if (value == null)
				{
					throw new ArgumentNullException("OutlineColor");
				}	

				if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && 
					(value.ColorSpace.Type != PdfColorSpaceType.Rgb) && 
					(value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
				{
					throw new ArgumentOutOfRangeException("OutlineColor", "OutlineColor must be Gray, RGB or CMYK.");
				}	

				double[] col = value.ComponentValues;				
				this.AnnotationDictionary["/XFPDF:OC"] = new PdfCosArray(col);
				this.BuildNormalAppearance();
			}	
		}	

		/// <summary>
		/// Gets or sets the appearance.
		/// </summary>
		public override PdfAnnotationAppearance NormalAppearance 
		{
			get
			{
				return this.appearance;
			}	
			set
			{
				// Assigning the same instance does nothing; only a change rewrites /AP and /Rect.
				if (this.appearance != value)
				{			
					this.appearance = value;
					if (this.appearance != null)
					{
						PdfCosDictionary ap = new PdfCosDictionary();						
						ap[PdfNames.N] = this.appearance.ContentStreamContainer;
						this.AnnotationDictionary[PdfNames.AP] = ap;
						// Marks the appearance as user-supplied.
						isStandardAppearance = false;
					
						PdfVisualRectangle visualRec = this.VisualRectangle;
						if (visualRec != null)
						{
							// The visual rectangle takes the appearance size, then is converted to
							// page space only when the annotation has a page.
							visualRec.Width = appearance.Width;
							visualRec.Height = appearance.Height;
                            if (this.page != null)
                            {
                                PdfStandardRectangle visualRectangle = PageCoordinateHelper.VisualToUserRectangle(visualRec, this.page);
								this.AnnotationDictionary[PdfNames.Rect] = visualRectangle.Boundary;
                            }
						}	
					}	
					else
					{
						// Clearing the appearance removes /AP but leaves /Rect as it was.
						this.AnnotationDictionary[PdfNames.AP] = null;
					}	
				}	
			}	
		}

		/// <summary>
		/// Gets or sets the sampling rate, in samples per second of the sound.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The specified value is less than zero.</exception>
		public double SamplingRate
		{
			get
			{		
				// Returns 0 when /R is absent.
				return this.soundStream.GetNumberValue("/R", 0);
			}
			set 
			{  
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("SamplingRate", "SamplingRate cannot be less than zero.");
				}	

				// Zero is accepted; only negative rates are rejected.
				this.soundStream[PdfNames.R] = new PdfCosNumber(value);
			}	
		}

		/// <summary>
		/// Gets or sets the number of sound channels.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The specified value is less than 1.</exception>
		public int SoundChannels
		{
			get
			{		
				// Returns 0 when /C is absent, which the setter itself would never store.
				return this.soundStream.GetIntValue("/C", 0);
			}
			set 
			{  
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("SoundChannels", "SoundChannels cannot be less than 1.");
				}	

				this.soundStream[PdfNames.C] = new PdfCosNumber(value);
			}	
		}	
      
		/// <summary>
		/// Gets or sets the number of bits per sample component.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The specified value is less than 1.</exception>
		public int BitsPerSample
		{
			get
			{		
				return this.soundStream.GetIntValue("/B", 0);
			}
			set 
			{  
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("BitsPerSample", "BitsPerSample cannot be less than 1.");
				}	

				this.soundStream[PdfNames.B] = new PdfCosNumber(value);
			}	
		}    

		/// <summary>
		/// Gets or sets the encoding format for the sound, which is one of raw, signed, muLaw or ALaw.
		/// </summary>
		public PdfSoundAnnotationDataEncoding SoundEncoding
		{
			get
			{				
				// Missing or unknown /E values read back as Raw.
				PdfSoundAnnotationDataEncoding soundEncoding = PdfSoundAnnotationDataEncoding.Raw;
				string value = this.soundStream.GetStringValue("/E", "");                
				
				switch (value)
				{
					case "/Raw":
					default:
						soundEncoding = PdfSoundAnnotationDataEncoding.Raw;
						break;
					case "/Signed":
						soundEncoding = PdfSoundAnnotationDataEncoding.Signed;
						break;
					case "/muLaw":
						soundEncoding = PdfSoundAnnotationDataEncoding.MuLaw;
						break;
					case "/ALaw":
						soundEncoding = PdfSoundAnnotationDataEncoding.ALaw;
						break;
				}	

				return soundEncoding;
			}	
            
			set 
			{  
				// Raw, and any value not listed, is written as /Raw.
				string encoding = "/Raw";
				
				switch (value)
				{
                    
					case PdfSoundAnnotationDataEncoding.ALaw:
						encoding = "/ALaw";
						break;
                  	case PdfSoundAnnotationDataEncoding.Signed:
						encoding = "/Signed"; 
						break;
					case PdfSoundAnnotationDataEncoding.MuLaw:
						// The lowercase "mu" matches the name the getter accepts.
						encoding = "/muLaw";
						break;
				}	

				this.soundStream[PdfNames.E] = new PdfCosName(encoding);
			}	
		}	
		/// <summary>
		/// Gets or sets a sound data.
		/// </summary>
		/// <exception cref="ArgumentNullException">The specified value is null.</exception>
		public byte[] SoundPayload
		{
			get
			{		
                // Expects the decoded stream to be a PdfBlockStream; any other type makes the cast
                // yield null.
                return (this.soundStream.DecodedStream as PdfBlockStream).ToArray();
			}
			set 
			{  
				if (value == null)
				{
					throw new ArgumentNullException("SoundPayload", "SoundPayload cannot be null.");
				}	

                MemoryStream dest = new MemoryStream(value);
                // The sound data is compressed and tagged with FlateDecode, so the stored bytes
                // and the /Filter entry stay in step.
                this.soundStream.InternalStream = StreamFilters.FlateEncode(dest);
                this.soundStream[PdfNames.Filter] = PdfNames.FlateDecode;
                // Disposed only after the compressed copy has been made from it.
                dest.Dispose();
                dest = null;                
			}	
		}	
	}	
}
