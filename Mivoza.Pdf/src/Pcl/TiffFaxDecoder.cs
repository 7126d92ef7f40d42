using System;
using System.Collections.Generic;

namespace Mivoza.Pdf.Pcl
{
	internal partial class TiffFaxDecoder
	{
		private const int optionsMap = 1;
		private const byte CodeNull = (byte)0;
		private const byte CodePass = (byte)1;
		private const byte CodeHorizontal = (byte)2;
		private const byte CodeVertical0 = (byte)3;
		private const byte CodeVerticalRight = (byte)4;
		private const byte CodeVerticalLeft = (byte)5;
		private const byte CodeExtension = (byte)6;
		private const byte CodeTerminatingWhite = (byte)7;
		private const byte CodeTerminatingBlack = (byte)8;
		private const byte CodeMakeUpWhite = (byte)9;
		private const byte CodeMakeUpBlack = (byte)10;
		private const byte CodeMakeUp = (byte)11;
		private const byte CodeEol = (byte)12;
		private Int32 width;
		private Int32 height;
		private Int32 rowsPerStrip;
		private List<byte[]> strips;
		private Int32 fillOrder;
		private Int32 rowByteCount;
		private byte[] bitOrderTable;
		private TiffFaxDecoder.PcitureDictionary timerID;
		private Int32 bitAccumulator;
		private Int32 bitsAvailable;
		private Int32 eolCount;
		private Int32[] runs;
		private Int32 referenceRunsStart;
		private Int32 currentRunsStart;
		private Int32 linePosition;
		private Int32 pendingRunLength;
		private Int32 lineRunsStart;
		private Int32 nextRunIndex;
		private Int32 referenceRunIndex;
		private Boolean cancelCollection;
		private byte[] referenceLine;
		private Int32 parentSession;
		private Int32 idInstance;
		private Int32 decodedRowCount;
		private byte[] uriEnabled;
		private Int32 outputCount;
		private TiffCompression lockPosition;
		private TiffCompression compression;
		private Int32 inputPosition;
		private Int32 inputLength;
		private byte[] input;
		/// <summary>
		/// Keeps the compression, the image size, the strips and their fill order for the decode
		/// methods.
		/// </summary>
		internal TiffFaxDecoder(TiffCompression compression, Int32 width, Int32 height, Int32 rowsPerStrip, List<byte[]> strips, Int32 fillOrder)
			: base()
		{
			// All six arguments are stored as given without null or range checks; strips
			// keeps the caller's list instance, so later changes the caller makes to that list are
			// seen here.
			this.compression = compression;
			this.width = width;
			this.height = height;
			this.rowsPerStrip = rowsPerStrip;
			this.strips = strips;
			this.fillOrder = fillOrder;
			// Bytes needed to hold one sample of width bits, rounded up to whole bytes: 1
			// to 8 bits give 1, 16 bits give 2, 0 gives 0. A negative value yields 0 for -1
			// through -7, so nothing here checks the range.
			this.rowByteCount = (width + 7) / 8;
			return;
		}
	}
}
