/*
 * Reads and writes a 3D node dictionary's name, opacity, visibility and transformation matrix in
 * place, with no cached copies. The public constructor starts a new dictionary at full opacity.
 * The internal constructor wraps a node from a loaded document, such as the nodes gathered by the
 * node collection, so edits change that document. Missing entries read as defaults: a null name,
 * opacity 1, and visible.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a 3D object's node.
    /// </summary>
    public class Pdf3DNode
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DNode" /> class.
        /// </summary>
        public Pdf3DNode()
        {
            dictionary = new PdfCosDictionaryContainer();
            // 100 is above the allowed range, so the Opacity setter clamps it and stores 1.
            Opacity = 100;
        }

        internal Pdf3DNode(PdfCosDictionary dictionary)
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
                dictionary = value;
            }
        }

        /// <summary>
        /// Gets/sets the name of the node.
        /// </summary>
        public string Name
        {
            get
            {
                // Returns null when /N is absent, even though the setter refuses null or empty
                // names.
                return dictionary.GetStringValue("/N", null);
            }
            set
            {
                // A null or empty name throws instead of clearing /N. Once a name is set, it can
                // be changed through this property but not removed.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentNullException("Name", "Name cannot be null or empty.");
                }
                dictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets/sets the opacity of node.
        /// </summary>
        public double Opacity
        {
            get
            {
                return dictionary.GetNumberValue("/O", 1d);
            }
            set
            {
                // Values are clamped rather than rejected: 100 stores 1 and -3 stores 0.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }

                dictionary[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets/sets an indicator whether the node is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                // An absent /V reads as visible.
                return dictionary.GetBoolValue("/V", true);
            }
            set
            {
                dictionary[PdfNames.V] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets/sets the node transformation matrix.
        /// </summary>
        public double[] Matrix
        {
            get
            {
                double[] components = null;
                // The getter returns a stored array of any length. Only the setter requires
                // exactly 12 elements, and passing null clears /M.
                var cs = dictionary[PdfNames.M] as PdfCosArray;
                if (cs != null)
                {
                    components = cs.ToDoubleArray();
                }
                return components;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length != 12)
                    {
                        throw new System.ArgumentOutOfRangeException("Matrix", "Matrix array must have 12 elements.");
                    }

                    var cs = new PdfCosArray(value);
                    dictionary[PdfNames.M] = cs;
                }
                else
                {
                    dictionary[PdfNames.M] = null;
                }
            }
        }
    }
}
