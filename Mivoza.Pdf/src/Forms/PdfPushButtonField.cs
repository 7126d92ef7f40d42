/*
 * Creates a push button field in one of two ways. One is a new dictionary marked as a push button
 * widget with invert highlighting, a border, and a Helvetica 10 black font on its first widget.
 * The other wraps a dictionary passed in, which is used as given with no keys added. Caption is
 * stored on the first widget, and AlternateName falls back to that caption when its own value is
 * empty.
 */
namespace Mivoza.Pdf.Forms
{
    /// <summary>   
    /// Represents push button field.
    /// </summary>
    public class PdfPushButtonField : PdfField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPushButtonField"/> class.
        /// </summary>
        /// <param name="name">The name of the <see cref="PdfPushButtonField"/>.</param>
        public PdfPushButtonField(string name) : base(name)
        {
            InspectName(name);
            this.Type = PdfFieldType.PushButton;
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.FT] = Mivoza.Pdf.Core.PdfNames.Btn;
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Ff] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(0x10000);
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Type] = Mivoza.Pdf.Core.PdfNames.Annot;
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Subtype] = Mivoza.Pdf.Core.PdfNames.Widget;
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.H] = Mivoza.Pdf.Core.PdfNames.I;
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Rect] = new Mivoza.Pdf.Core.Cos.PdfCosArray(new double[4] { 0, 0, 1, 1 });
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.F] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(4);
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.T] = new Mivoza.Pdf.Core.Cos.PdfCosString(name);

            Mivoza.Pdf.Core.Cos.PdfCosDictionary bs = new Mivoza.Pdf.Core.Cos.PdfCosDictionary();
            bs[Mivoza.Pdf.Core.PdfNames.S] = Mivoza.Pdf.Core.PdfNames.S;
            bs[Mivoza.Pdf.Core.PdfNames.W] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(1);
            this.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.BS] = bs;
            // CurrentParent is derived from the finished dictionary, so every key must already be
            // in place by this line.
            this.CurrentParent = Mivoza.Pdf.Pcl.FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);
            // InitField has to run before Widgets[0] is read below.
            this.InitField();

            this.Widgets[0].Font = new Mivoza.Pdf.Graphics.PdfStandardFont(Mivoza.Pdf.Graphics.PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new Mivoza.Pdf.Graphics.PdfRgbColor(0, 0, 0);
        }

        internal PdfPushButtonField(string fieldName, Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary, bool assignName) : base(fieldName)
        {
            // Unlike the public constructor, this one adds no keys, font or text colour. Name
            // checking and CurrentParent run only when assignName is true.
            this.Type = PdfFieldType.PushButton;
            this.CosFieldDictionary = dictionary;
            if (assignName)
            {
                name = fieldName;
                this.CurrentParent = Mivoza.Pdf.Pcl.FormFieldLoader.ExpandDottedName(this.CosFieldDictionary);
            }
            this.InitField();
        }

        /// <summary>
        /// Gets or sets the caption of the <see cref="PdfPushButtonField"/>. 
        /// </summary>
        public string Caption
        {
            get
            {
                // The first widget is cast with as. If it is not a PdfPushButtonWidget, the cast
                // gives null and reading or setting Caption throws NullReferenceException.
                return (this.Widgets[0] as PdfPushButtonWidget).Caption;
            }
            set
            {
                (this.Widgets[0] as PdfPushButtonWidget).Caption = value;
            }
        }

        public override string AlternateName
        {
            get
            {
                string aName = base.AlternateName;
                // Only an empty string triggers the fallback to Caption. A null from the base is
                // returned as it is.
                if (aName == "")
                {
                    aName = this.Caption;
                }
                return aName;
            }
            set
            {
                base.AlternateName = value;
            }
        }
    }
}
