using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    internal class XrefEntry
    {
        private long objectNumber;
        private int generation;
        private char type;

        /// <summary>
        /// Holds an object number, a generation and a one-character type. LoadedObject starts null.
        /// </summary>
        internal XrefEntry(long objectNumber, int generation, char type)
        {
            this.objectNumber = objectNumber;
            this.generation = generation;
            this.type = type;
        }

        /// <summary>
        /// Copies every field. The LoadedObject reference is shared with the copy, not duplicated.
        /// </summary>
        internal XrefEntry(XrefEntry copy)
        {
            this.objectNumber = copy.objectNumber;
            this.generation = copy.generation;
            this.type = copy.type;
            LoadedObject = copy.LoadedObject;
        }

        internal long ObjectNumber { get { return objectNumber; } }
        internal int Generation { get { return generation; } }
        internal char Type { get { return type; } }
        internal PdfCosObject LoadedObject { get; set; }
    }
}
