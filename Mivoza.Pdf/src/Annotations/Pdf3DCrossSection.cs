/*
 * Edits a 3D cross-section dictionary in place. Each property reads its value from the wrapped
 * dictionary on every get and writes a new COS object on every set, so only the dictionary itself
 * is kept. The public constructor builds a new dictionary with plane opacity 0.5 and intersection
 * display off. The internal constructor wraps a dictionary from a loaded document, so edits change
 * that document. Setters check array lengths and clamp numbers, but getters return whatever the
 * file holds.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a cross-section dictionary for a 3d annotation.
    /// </summary>
    public class Pdf3DCrossSection
    {
        /// <summary>
        /// Every property works directly on this dictionary. CosDictionary exposes it so that
        /// owners such as the cross-section collection can place it in their /SA array.
        /// </summary>
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DCrossSection" /> class.
        /// </summary>
        public Pdf3DCrossSection()
        {
            dictionary = new PdfCosDictionaryContainer();
            // These defaults equal the getters' fallbacks for /PO (0.5) and /IV (false), so a new
            // section reads the same whether or not these entries are present.
            dictionary[PdfNames.PO] = new PdfCosNumber(0.5d);
            dictionary[PdfNames.IV] = new PdfCosBoolean(false);
        }

        internal Pdf3DCrossSection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }
            set
            {
                // Replacing the dictionary sends every later property read and write to the new
                // one.
                dictionary = value;
            }
        }

        /// <summary>
        /// Gets/sets the center of the rotation (x, y, z).
        /// </summary>
        public double[] CenterOfRotation
        {
            get
            {
                double[] center = null;
                // The getter does not check length, so a stored array of any size comes back as it
                // is.
                var cs = dictionary[PdfNames.C] as PdfCosArray;
                if (cs != null)
                {
                    center = cs.ToDoubleArray();
                }
                return center;
            }
            set
            {
                if (value != null)
                {
                    // Only the setter enforces three elements. Passing null clears /C instead.
                    if (value.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("Center", "Center array must have 3 elements.");
                    }

                    var cs = new PdfCosArray(value);
                    dictionary[PdfNames.C] = cs;
                }
                else
                {
                    dictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// Gets/sets the orientation of the plane passing through the center point.
        /// </summary>
        public object[] Orientation
        {
            get
            {
                object[] orientation = null;
                var cs = dictionary[PdfNames.O] as PdfCosArray;
                if (cs != null)
                {
                    orientation = new object[cs.Length];
                    for (int i = 0; i < orientation.Length; i++)
                    {
                        // PdfCosNull elements become null in the result and all other elements are
                        // read as numbers. For example, a stored array of number, null, number
                        // becomes {number, null, number}.
                        var nullObject = cs.GetElement(i) as PdfCosNull;
                        if (nullObject != null)
                        {
                            orientation[i] = null;
                        }
                        else
                        {
                            orientation[i] = cs.GetElementAsNumber(i);
                        }
                    }
                }

                return orientation;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length != 3)
                    {
                        throw new System.ArgumentOutOfRangeException("Orientation", "Orientation array must have 3 elements.");
                    }

                    var cs = new PdfCosArray();
                    for (int i = 0; i < value.Length; i++)
                    {
                        // Null elements are stored as PdfCosNull. Every other element must be a
                        // boxed double, because the (double) unboxing cast throws
                        // InvalidCastException for something like a boxed int.
                        if (value[i] == null)
                        {
                            cs.Add(new PdfCosNull());
                        }
                        else
                        {
                            cs.Add(new PdfCosNumber((double)value[i]));
                        }
                    }
                    dictionary[PdfNames.O] = cs;
                }
                else
                {
                    dictionary[PdfNames.O] = null;
                }
            }
        }

        /// <summary>
        /// Gets/sets the opacity of the cross-section plane.
        /// </summary>
        public double Opacity
        {
            get
            {
                return dictionary.GetNumberValue("/PO", 0.5);
            }
            set
            {
                // Out-of-range values are clamped rather than rejected: -0.2 stores 0 and 1.7
                // stores 1.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }

                dictionary[PdfNames.PO] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets/sets the color of the cross-section plane.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor color = null;
                var cs = dictionary[PdfNames.PC] as PdfCosArray;
                // /PC holds a colour-space name followed by three components, so only a
                // four-element array gives a colour. Element 0 is skipped without being checked.
                // Each component is scaled and rounded: 0.5 * 255 + 0.5 = 128.0, which gives 128.
                if (cs != null && cs.Length == 4)
                {
                    // colors in red, green, blue (between 0 and 1)
                    var red = (byte)(cs.GetElementAsNumber(1) * 255 + 0.5);
                    var green = (byte)(cs.GetElementAsNumber(2) * 255 + 0.5);
                    var blue = (byte)(cs.GetElementAsNumber(3) * 255 + 0.5);

                    color = new PdfRgbColor(red, green, blue);
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    var cs = new PdfCosArray();

                    // The setter always writes DeviceRGB first and then each channel divided by
                    // 255. For example, R = 128 stores about 0.502, which the getter turns back
                    // into 128.
                    cs.Add(new PdfCosName("/DeviceRGB"));
                    cs.Add(new PdfCosNumber(value.R / 255d));
                    cs.Add(new PdfCosNumber(value.G / 255d));
                    cs.Add(new PdfCosNumber(value.B / 255d));

                    dictionary[PdfNames.PC] = cs;
                }
                else
                {
                    dictionary[PdfNames.PC] = null;
                }
            }
        }

        /// <summary>
        /// Gets/sets an indicator specifying whether to use intersection color when coloring the model in the corss-section.
        /// </summary>
        public bool VisibleIntersection
        {
            get
            {
                // An absent /IV reads as false, the same value the public constructor writes.
                return dictionary.GetBoolValue("/IV", false);
            }
            set
            {
                dictionary[PdfNames.IV] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets/sets the intersection color of the cross-section plane.
        /// </summary>
        public PdfRgbColor IntersectionColor
        {
            get
            {
                PdfRgbColor color = null;
                var cs = dictionary[PdfNames.IC] as PdfCosArray;
                // /IC uses the same four-element layout as /PC: a name first, then three
                // components, with element 0 ignored on reading.
                if (cs != null && cs.Length == 4)
                {
                    // colors in red, green, blue (between 0 and 1)
                    var red = (byte)(cs.GetElementAsNumber(1) * 255 + 0.5);
                    var green = (byte)(cs.GetElementAsNumber(2) * 255 + 0.5);
                    var blue = (byte)(cs.GetElementAsNumber(3) * 255 + 0.5);

                    color = new PdfRgbColor(red, green, blue);
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    var cs = new PdfCosArray();

                    // This mirrors the Color setter, so both colours round-trip the same way.
                    cs.Add(new PdfCosName("/DeviceRGB"));
                    cs.Add(new PdfCosNumber(value.R / 255d));
                    cs.Add(new PdfCosNumber(value.G / 255d));
                    cs.Add(new PdfCosNumber(value.B / 255d));

                    dictionary[PdfNames.IC] = cs;
                }
                else
                {
                    dictionary[PdfNames.IC] = null;
                }
            }
        }
    }
}
