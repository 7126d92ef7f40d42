/*
 * Evaluates a sampled function: a grid of sample values stored as the stream body of the
 * function's COS object, read at arbitrary inputs by multilinear interpolation. The properties
 * read and write the dictionary directly, while Calculate fills the _samples cache once through
 * LoadSamples on its first call and reuses it afterwards. LoadSamples checks the declared sizes
 * and unpacks each sample to a value from 0 to 1. Calculate then clips each input and maps it onto
 * grid coordinates. It interpolates between neighbouring samples and maps the result through
 * Decode, clipped to Range.
 */
using System;
using System.ComponentModel;
using System.IO;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Represents sampled PDF function.
    /// </summary>
    public class PdfSampleFunction : PdfFunction
    {
        // provides fast access to values
        private double[] _samples;

        /// <summary>
        /// Wraps a function dictionary that already exists without changing it, so every property
        /// reflects whatever that dictionary holds.
        /// </summary>
        internal PdfSampleFunction(PdfCosDictionary pdfCosFunction) : base(pdfCosFunction)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PdfSampleFunction"/> class.
        /// </summary>
        public PdfSampleFunction()
        {
            // Type 0 is the PDF function type for sampled functions.
            this.CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(0);
        }

        /// <summary>
        /// Initializes new instance of <see cref="PdfSampleFunction"/> class with the specified parameters.
        /// </summary>
        /// <param name="size">An array of dimension m.</param>
        /// <param name="bitsPerSample">Bits per sample.</param>
        /// <param name="interpolationMode">An <see cref="PdfFunctionInterpolationMode"/> value that represents interpolation ordering.</param>
        /// <param name="encode">An array of double values.</param>
        /// <param name="decode">An array of double values.</param>
        /// <param name="samples">An array of sample values.</param>
        public PdfSampleFunction(int[] size, int bitsPerSample, PdfFunctionInterpolationMode interpolationMode, double[] encode, double[] decode, byte[] samples)
            : this()
        {
            // Each assignment goes straight into the dictionary, so a null Size or Samples throws
            // partway through, after the earlier keys have been written.
            this.Size = size;
            this.BitsPerSample = bitsPerSample;
            this.InterpolationMode = interpolationMode;
            this.Encode = encode;
            this.Decode = decode;
            this.Samples = samples;
        }

        /// <summary>
        /// Gets or sets an array of sample values.
        /// </summary>
        public byte[] Samples
        {
            // The sample bytes are the raw stream body of the COS object, so the dictionary must
            // be a PdfCosStream for this property to work.
            get
            {
                return (this.CosDictionary as PdfCosStream).Stream;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Samples");
                }

                (this.CosDictionary as PdfCosStream).Stream = value;
            }
        }

        /// <summary>
        /// Gets or sets an array of dimension m.
        /// </summary>
        public int[] Size
        {
            // Returns null when the /Size entry is missing or is not an array; LoadSamples rejects
            // that case with a FormatException.
            get
            {
                int[] result = null;
                PdfCosArray pdfCosSize = this.CosDictionary[PdfNames.Size] as PdfCosArray;
                if (pdfCosSize != null)
                {
                    result = pdfCosSize.ToIntArray();
                }
                return result;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Size");
                }

                this.CosDictionary[PdfNames.Size] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets an array of double values.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] result = null;
                PdfCosArray pdfCosEncode = this.CosDictionary[PdfNames.Encode] as PdfCosArray;
                if (pdfCosEncode != null)
                {
                    result = pdfCosEncode.ToDoubleArray();
                }
                return result;
            }
            // Unlike Size and Samples, null is accepted and stored; whenever the getter yields
            // null, Calculate builds the default encoding from Size.
            set
            {
                if (value != null)
                {
                    this.CosDictionary[PdfNames.Encode] = new PdfCosArray(value);
                }
                else
                {
                    this.CosDictionary[PdfNames.Encode] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets an array of double values.
        /// </summary>
        public double[] Decode
        {
            get
            {
                double[] result = null;
                PdfCosArray pdfCosDecode = this.CosDictionary[PdfNames.Decode] as PdfCosArray;
                if (pdfCosDecode != null)
                {
                    result = pdfCosDecode.ToDoubleArray();
                }
                return result;
            }
            // Null is accepted here as well; whenever the getter yields null, Calculate copies
            // Range into the decode pairs.
            set
            {
                if (value != null)
                {
                    this.CosDictionary[PdfNames.Decode] = new PdfCosArray(value);
                }
                else
                {
                    this.CosDictionary[PdfNames.Decode] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets bits per sample.
        /// </summary>
        public int BitsPerSample
        {
            get
            {
                // A missing /BitsPerSample yields 0, which LoadSamples uses to skip its length
                // check.
                return this.CosDictionary.GetIntValue("/BitsPerSample", 0);
            }
            set
            {
                this.CosDictionary[PdfNames.BitsPerSample] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets an <see cref="PdfFunctionInterpolationMode"/> value that represents interpolation ordering.
        /// </summary>
        public PdfFunctionInterpolationMode InterpolationMode
        {
            get
            {
                // When /Order is absent, the mode defaults to 1.
                return (PdfFunctionInterpolationMode)this.CosDictionary.GetIntValue("/Order", 1);
            }
            set
            {
                this.CosDictionary[PdfNames.Order] = new PdfCosNumber((int)value);
            }
        }

        /// <summary>
        /// Based on given input and function calculates output.
        /// </summary>
        /// <param name="input">An array of input values.</param>
        /// <returns>Output array.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            // The samples are decoded only once per instance; later calls reuse the normalized
            // doubles.
            if (this._samples == null)
            {
                this.LoadSamples();
            }

            // The fixed length of 32 matches the limit that LoadSamples places on the number of
            // inputs.
            int[] low = new int[32];
            int[] high = new int[32];
            int[] stride = new int[32];
            double[] e = new double[32];
            double x;
            int i;
            // The parameters are re-read from the dictionary on every call.
            int[] size = this.Size;
            int m = this.InputSize;
            int n = this.OutputSize;
            double[] output = new double[n];
            double[] domain = this.Domain;
            double[] range = this.Range;
            double[] encode = this.Encode;
            // The default pair for each input spans the whole grid axis, e.g. size[i] = 5 gives
            // encode 0..4.
            if (encode == null)
            {
                encode = new double[2 * m];
                for (i = 0; i < m; i++)
                {
                    encode[2 * i] = 0.0;
                    encode[2 * i + 1] = size[i] - 1;
                }
            }
            double[] decode = this.Decode;
            if (decode == null)
            {
                decode = new double[2 * n];
                for (i = 0; i < n; i++)
                {
                    decode[2 * i] = range[2 * i];
                    decode[2 * i + 1] = range[2 * i + 1];
                }
            }

            // clip, encode input to domain, clip encoded, round, set boundaries
            for (i = 0; i < m; i++)
            {
                // The input is first clipped into its domain pair.
                x = input[i] > domain[2 * i + 1] ? domain[2 * i + 1] : input[i] < domain[2 * i] ? domain[2 * i] : input[i];
                // The clipped input is mapped onto the encode pair; with domain 0..1 and encode
                // 0..4, an input of 0.6 becomes 2.4.
                x = InterpolationMath.Interpolate(x, domain[2 * i], domain[2 * i + 1], encode[2 * i], encode[2 * i + 1]);
                // The grid coordinate is clipped to 0..size[i]-1, so that high[i] never indexes
                // past the last sample on that axis.
                x = x > size[i] - 1 ? size[i] - 1 : x < 0.0 ? 0.0 : x;
                // For x = 2.4 this gives low 2, high 3 and e 0.4; an exact integer gives low ==
                // high and e = 0, so the interpolation collapses to one sample.
                low[i] = (int)Math.Floor(x);
                high[i] = (int)Math.Ceiling(x);
                e[i] = x - low[i];
            }

            // calculate strides
            stride[0] = n;
            // The outputs are interleaved innermost and the first input varies fastest, e.g. n = 3
            // and size [4,5,6] give strides 3, 12 and 60.
            for (i = 1; i < m; i++)
            {
                stride[i] = stride[i - 1] * size[i - 1];
            }

            // interpolate and produce final output
            for (i = 0; i < n; i++)
            {
                // With one input, sample index = grid position * n + output index, and r is a
                // weighted blend of the two neighbours.
                if (m == 1)
                {
                    // linear case

                    double r1 = this._samples[low[0] * n + i];
                    double r2 = this._samples[high[0] * n + i];
                    double r = r1 + (r2 - r1) * e[0];
                    // r is in 0..1, so it is stretched onto this output's decode pair and then
                    // clipped to its Range pair.
                    output[i] = InterpolationMath.Interpolate(r, 0.0, 1.0, decode[2 * i], decode[2 * i + 1]);
                    output[i] = output[i] > range[2 * i + 1] ? range[2 * i + 1] : output[i] < range[2 * i] ? range[2 * i] : output[i];
                }
                else if (m == 2)
                {
                    // bilinear case

                    int R = n;
                    // S is the stride of the second axis; the four corner samples are blended
                    // along axis 0 first and then along axis 1 by e[1].
                    int S = R * size[0];
                    double r00 = this._samples[low[0] * R + low[1] * S + i];
                    double r10 = this._samples[high[0] * R + low[1] * S + i];
                    double r01 = this._samples[low[0] * R + high[1] * S + i];
                    double r11 = this._samples[high[0] * R + high[1] * S + i];
                    double R1 = r00 + (r10 - r00) * e[0];
                    double R2 = r01 + (r11 - r01) * e[0];
                    double r = R1 + (R2 - R1) * e[1];
                    output[i] = InterpolationMath.Interpolate(r, 0.0, 1.0, decode[2 * i], decode[2 * i + 1]);
                    output[i] = output[i] > range[2 * i + 1] ? range[2 * i + 1] : output[i] < range[2 * i] ? range[2 * i] : output[i];
                }
                else
                {
                    // multilinear case

                    x = this.Interpolate(this._samples, stride, low, high, e, m - 1, i);
                    output[i] = InterpolationMath.Interpolate(x, 0.0, 1.0, decode[2 * i], decode[2 * i + 1]);
                    output[i] = output[i] > range[2 * i + 1] ? range[2 * i + 1] : output[i] < range[2 * i] ? range[2 * i] : output[i];
                }
            }

            return output;
        }

        /// <summary>
        /// Blends along axis d by recursing down to axis 0, adding low or high offsets along the
        /// way, so 2^(d+1) samples are read. Argument a carries the offset built so far, starting
        /// with the output index.
        /// </summary>
        private double Interpolate(double[] sample, int[] stride, int[] low, int[] high, double[] e, int d, int a)
        {
            double r1, r2;
            int low_offset = low[d] * stride[d] + a;
            int high_offset = high[d] * stride[d] + a;
            if (d == 0)
            {
                r1 = sample[low_offset];
                r2 = sample[high_offset];
            }
            else
            {
                r1 = this.Interpolate(sample, stride, low, high, e, d - 1, low_offset);
                r2 = this.Interpolate(sample, stride, low, high, e, d - 1, high_offset);
            }
            // When e[d] is 0 the result is exactly r1, so a coordinate that lands on a grid point
            // needs no real blending on that axis.
            return r1 + (r2 - r1) * e[d];
        }

        /// <summary>
        /// Unpacks the stream into _samples, one double per grid point and output, in the same
        /// order that Calculate indexes.
        /// </summary>
        private void LoadSamples()
        {
            int i = 0;
            int n = this.OutputSize;
            int m = this.InputSize;
            int[] size = this.Size;
            // Calculate's scratch arrays hold at most 32 inputs, so a larger m is rejected here.
            if (m < 1 || m > 32 || n < 1 || size == null || size.Length < m)
            {
                throw new FormatException("Invalid sampled function parameters.");
            }

            // The count is accumulated as a long, and each product is checked so that it can never
            // wrap past int.MaxValue; e.g. n = 3 and size [4,5] give 60.
            long total = n;
            for (i = 0; i < m; i++)
            {
                if (size[i] < 1)
                {
                    throw new FormatException("Invalid sampled function size.");
                }

                total *= size[i];
                if (total > int.MaxValue)
                {
                    throw new FormatException("Invalid sampled function size.");
                }
            }

            Stream decodedStream = (this.CosDictionary as PdfCosStream).DecodedStream;
            int bitsPerSample = this.BitsPerSample;
            // Checks that enough bits remain, but only for seekable streams and a positive width;
            // 60 samples at 8 bits need at least 60 bytes left.
            if (bitsPerSample > 0 && decodedStream.CanSeek && total * bitsPerSample > (decodedStream.Length - decodedStream.Position) * 8)
            {
                throw new FormatException("Sampled function data is shorter than its declared size.");
            }

            // total is known to fit in an int at this point, because of the checks above.
            int total_size = (int)total;
            this._samples = new double[total_size];
            BitStreamReader reader = new BitStreamReader(decodedStream);
            double sample = 0.0;
            uint data = 0;
            for (i = 0; i < total_size; i++)
            {
                // Each width is scaled by its largest value, 2^bits - 1, so every sample lies in
                // 0..1; e.g. a 12-bit 4095 becomes 1.0.
                switch (bitsPerSample)
                {
                    case 1:
                        sample = reader.ReadBits(1);
                        break;
                    case 2:
                        sample = reader.ReadBits(2) / 3.0;
                        break;
                    case 4:
                        sample = reader.ReadBits(4) / 15.0;
                        break;
                    case 8:
                        // Whole-byte widths read directly from the decoded stream instead of
                        // through the bit reader.
                        sample = decodedStream.ReadByte() / 255.0;
                        break;
                    case 12:
                        sample = reader.ReadBits(12) / 4095.0;
                        break;
                    case 16:
                        // Multi-byte samples are big-endian: the first byte read is the most
                        // significant.
                        data = (uint)(decodedStream.ReadByte() << 8);
                        data |= (uint)decodedStream.ReadByte();
                        sample = data / 65535.0;
                        break;
                    case 24:
                        data = (uint)(decodedStream.ReadByte() << 16);
                        data |= (uint)(decodedStream.ReadByte() << 8);
                        data |= (uint)decodedStream.ReadByte();
                        sample = data / 16777215.0;
                        break;
                    case 32:
                        data = (uint)(decodedStream.ReadByte() << 24);
                        data |= (uint)(decodedStream.ReadByte() << 16);
                        data |= (uint)(decodedStream.ReadByte() << 8);
                        data |= (uint)decodedStream.ReadByte();
                        // The value is held in a uint, so a full 32-bit sample divides to exactly
                        // 1.0 with no sign problems.
                        sample = data / 4294967295.0;
                        break;
                }
                this._samples[i] = sample;
            }
        }
    }
}
