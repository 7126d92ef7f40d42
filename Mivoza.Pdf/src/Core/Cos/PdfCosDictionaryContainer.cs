using System.Collections.Generic;

using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Core.Cos
{
    /// <summary>
    /// Dictionary written as an indirect object ("N 0 obj ... endobj"); other objects refer to it
    /// by its number.
    /// </summary>
    public class PdfCosDictionaryContainer : PdfCosDictionary, IIndirectObject
    {
        private long number;

        // Identifies the save that gave the current number, so a second save numbers anew.
        private int numberedBy;

        private bool numbered;

        public PdfCosDictionaryContainer() : this(new Dictionary<PdfCosName, PdfCosObject>())
        {
        }

        internal PdfCosDictionaryContainer(Dictionary<PdfCosName, PdfCosObject> entries) : base(entries)
        {
            objectType = PdfCosObjectType.Cos;
        }

        internal PdfCosDictionaryContainer(PdfCosDictionary dictionary) : base(dictionary)
        {
            objectType = PdfCosObjectType.Cos;
        }

        /// <summary>
        /// Object number in the file being written.
        /// </summary>
        internal long SaveObjectNumber
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        internal long ObjectNumber
        {
            get
            {
                return number;
            }
        }

        long IIndirectObject.Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        internal long Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        /// <summary>
        /// Object number in the file the object was read from.
        /// </summary>
        internal long ReadObjectNumber { get; set; }

        internal long OriginalObjectNumber { get; set; }

        /// <summary>
        /// Generation number in the file the object was read from.
        /// </summary>
        internal int OriginalGeneration { get; set; }

        /// <summary>
        /// Gives this object the next free number of the save, once per save, and returns the next
        /// free number.
        /// </summary>
        internal long AssignNumber(SaveContext writer, long objectNumber)
        {
            if (numbered && numberedBy == writer.SaveId)
            {
                return objectNumber;
            }
            numbered = true;
            numberedBy = writer.SaveId;
            number = objectNumber;
            return objectNumber + 1;
        }

        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return AssignNumber((SaveContext)saveContext, objectNumber);
        }

        public void Write(object saveContext, long objectNumber)
        {
            WriteTo((SaveContext)saveContext, objectNumber);
        }

        /// <summary>
        /// Writes the dictionary itself, without the object header (used inside object streams).
        /// </summary>
        internal void WriteWithoutHeader(SaveContext writer, long objectNumber)
        {
            base.WriteTo(writer, objectNumber);
        }

        /// <summary>
        /// Writes the whole indirect object and records its offset for the cross-reference table.
        /// </summary>
        internal override void WriteTo(SaveContext writer, long objectNumber)
        {
            BeginObject(writer);
            base.WriteTo(writer, number);
            PdfTokenWriter.WriteText(writer.Output, "\nendobj\r\n");
        }

        internal void BeginObject(SaveContext writer)
        {
            if (writer.Offsets != null && number < writer.Offsets.Length)
            {
                writer.Offsets[number] = writer.Output.Position;
            }
            PdfTokenWriter.WriteIntegers(writer.Output, number);
            PdfTokenWriter.WriteText(writer.Output, "0 obj\n");
        }

        internal override PdfCosObject Copy()
        {
            return new PdfCosDictionaryContainer(CopyEntries());
        }
    }
}
