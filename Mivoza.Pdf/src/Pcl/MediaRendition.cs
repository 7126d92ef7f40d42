/*
 * Creates or wraps a PDF media rendition dictionary and maps its name, media clip, control
 * visibility and duration onto nested entries. The parameterless constructor tags a new dictionary
 * and attaches a fresh clip, while the other constructor adopts a given dictionary unchanged.
 * ShowControls and Duration both follow the path /P to /BE. Their getters tolerate a missing level
 * at any depth, and their setters build missing levels only when the new value differs from what
 * is currently read.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System;

namespace Mivoza.Pdf.Pcl
{
	internal class MediaRendition
	{
		private PdfCosDictionaryContainer dictionary;
		private MediaClipData mediaClip;

		internal MediaRendition()
			: this(new PdfCosDictionaryContainer())
		{
			this.dictionary[PdfNames.Type] = PdfNames.Rendition;
			this.dictionary[PdfNames.S] = PdfNames.MR;
			this.MediaClip = new MediaClipData();
			// A missing /C already reads as false, so this assignment writes nothing and /P stays
			// absent.
			this.ShowControls = false;
		}

		internal MediaRendition(PdfCosDictionaryContainer dictionary)
		{
			this.dictionary = dictionary;
		}

		internal PdfCosDictionaryContainer CosContainer
		{
			get
			{
				return this.dictionary;
			}
		}

		internal string Name
		{
			get
			{
				return this.dictionary.GetStringValue("/N", "");
			}
			set
			{
				// A null name is stored as null under /N instead of being wrapped in a string
				// object.
				if (value != null)
				{
					this.dictionary[PdfNames.N] = new PdfCosString(value);
				}
				else
				{
					this.dictionary[PdfNames.N] = null;
				}
			}
		}

		internal MediaClipData MediaClip
		{
			get
			{
				return this.mediaClip;
			}
			set
			{
				this.mediaClip = value;

				if (this.mediaClip != null)
				{
					this.dictionary[PdfNames.C] = this.mediaClip.CosContainer;
				}
				else
				{
					this.dictionary[PdfNames.C] = null;
				}
			}
		}

		internal bool ShowControls
		{
			get
			{
				bool val = false;
				PdfCosDictionary p = this.dictionary[PdfNames.P] as PdfCosDictionary;

				if (p != null)
				{
					PdfCosDictionary be = p[PdfNames.BE] as PdfCosDictionary;

					if (be != null)
					{
						val = be.GetBoolValue("/C", false);
					}
				}

				return val;
			}
			set
			{
				// Comparing with the current reading first means that writing false to a
				// dictionary without /P adds no empty /P or /BE levels.
				if (value != this.ShowControls)
				{
					PdfCosDictionary p = this.dictionary[PdfNames.P] as PdfCosDictionary;

					if (p == null)
					{
						p = new PdfCosDictionary();
						this.dictionary[PdfNames.P] = p;
					}

					PdfCosDictionary be = p[PdfNames.BE] as PdfCosDictionary;

					if (be == null)
					{
						be = new PdfCosDictionary();
						p[PdfNames.BE] = be;
					}

					be[PdfNames.C] = new PdfCosBoolean(value);
				}
			}
		}

		internal double Duration
		{
			get
			{
				// A result of -1 means no duration is set, and 0 stands for an /S value of /F. For
				// example, /D << /S /T /T << /V 5 >> >> yields 5.
				double d = -1;
				PdfCosDictionary p = this.dictionary[PdfNames.P] as PdfCosDictionary;

				if (p != null)
				{
					PdfCosDictionary be = p[PdfNames.BE] as PdfCosDictionary;

					if (be != null)
					{
						PdfCosDictionary durationDictionary = be[PdfNames.D] as PdfCosDictionary;

						if (durationDictionary != null)
						{
							string s = durationDictionary.GetStringValue("/S", "");

							if (s == "/T")
							{
								PdfCosDictionary t = durationDictionary[PdfNames.T] as PdfCosDictionary;

								if (t != null)
								{
									d = t.GetNumberValue("/V", -1d);
								}
							}
							else if (s == "/F")
							{
								d = 0;
							}
						}
					}
				}

				return d;
			}
			set
			{
				// -1 is the only negative value accepted, so -0.5 throws while -1 means remove the
				// duration.
				if (value < 0 && value != -1)
				{
					throw new ArgumentOutOfRangeException("Duration", "Duration cannot be less than 0.");
				}

				// Setting -1 when nothing is stored, or repeating the current value, changes
				// nothing.
				if (value != this.Duration)
				{
					PdfCosDictionary p = this.dictionary[PdfNames.P] as PdfCosDictionary;

					if (p == null)
					{
						p = new PdfCosDictionary();
						this.dictionary[PdfNames.P] = p;
					}

					PdfCosDictionary be = p[PdfNames.BE] as PdfCosDictionary;

					if (be == null)
					{
						be = new PdfCosDictionary();
						p[PdfNames.BE] = be;
					}

					PdfCosDictionary durationDictionary = be[PdfNames.D] as PdfCosDictionary;

					if (durationDictionary == null)
					{
						if (value != -1)
						{
							durationDictionary = new PdfCosDictionary();
							be[PdfNames.D] = durationDictionary;
						}
					}
					else if (value == -1)
					{
						// Clearing the local variable keeps the block below from writing into the
						// removed dictionary.
						durationDictionary = null;
						be.RemoveKey("/D");
					}

					if (durationDictionary != null)
					{
						if (value == 0)
						{
							durationDictionary[PdfNames.S] = PdfNames.F;
							// Any timespan left from an earlier timed duration is replaced with
							// null.
							durationDictionary[PdfNames.T] = null;
						}
						else
						{
							durationDictionary[PdfNames.S] = PdfNames.T;
							PdfCosDictionary t = durationDictionary[PdfNames.T] as PdfCosDictionary;

							// An existing timespan is reused and only its /V is overwritten, so
							// its /S is set only when the timespan is created.
							if (t == null)
							{
								t = new PdfCosDictionary();
								t[PdfNames.S] = PdfNames.S;
								durationDictionary[PdfNames.T] = t;
							}

							t[PdfNames.V] = new PdfCosNumber(value);
						}
					}
				}
			}
		}
	}
}
