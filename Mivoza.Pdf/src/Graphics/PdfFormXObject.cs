/*
 * Wraps a PDF form XObject stream. It builds or adopts the stream dictionary, keeps its BBox,
 * Resources and optional Matrix, Measure, PtData and Group entries, and owns a PdfGraphics that
 * writes into the stream's content. The size constructor and the image constructor both create a
 * Type XObject / Subtype Form dictionary with a BBox from the origin to width and height, a
 * ProcSet list, and a block stream primed by WritePageRotation. The image constructor then draws
 * the image with its orientation turned into a rotation and flip. Width, Height and the coordinate
 * methods read the BBox back on each call, so later changes to that entry take effect at once.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Spatial;

namespace Mivoza.Pdf.Graphics
{
  /// <summary>
  /// Represents a PDF form x-object.
  /// </summary>
  public class PdfFormXObject : PdfContentStreamContainer
  {

    #region Fields

    /// <summary>
    /// Created in every constructor and bound to this object's stream, so drawing through Graphics
    /// appends to this XObject's content.
    /// </summary>
    private PdfGraphics graphics;
    /// <summary>
    /// This and the next two fields cache the wrapper last assigned through their setters; the
    /// stream constructor fills only transparencyGroup.
    /// </summary>
    private PdfMeasure measure;
    private PdfPointData pointData;
    private PdfGroupXObject transparencyGroup;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of PdfFormXObject class.
    /// </summary>
    /// <param name="width">The width of the form x-object.</param>
    /// <param name="height">The height of the form x-object.</param>
    public PdfFormXObject(double width, double height)
      : base(new PdfCosStream())
    {
      contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
      contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

      // The BBox always starts at the origin here, so Width and Height equal the arguments until
      // the entry is changed.
      PdfCosArray bBoхArray = new PdfCosArray(new double[] { 0, 0, width, height });
      contentStreamContainer[PdfNames.BBox] = bBoхArray;

      PdfCosArray procSetArray = new PdfCosArray();
      procSetArray.Add(new PdfCosName("/PDF"));
      procSetArray.Add(new PdfCosName("/Text"));
      procSetArray.Add(new PdfCosName("/ImageB"));
      procSetArray.Add(new PdfCosName("/ImageC"));

      PdfCosDictionary resourcesDict = new PdfCosDictionary();
      resourcesDict[PdfNames.ProcSet] = procSetArray;
      contentStreamContainer[PdfNames.Resources] = resourcesDict;
      // The graphics object needs the stream and a fresh block stream before WritePageRotation can
      // write into it.
      graphics = new PdfGraphics(this);
      graphics.ContentStream = contentStreamContainer as PdfCosStream;
      graphics.ContentStream.InternalStream = new PdfBlockStream();
      // Angle 0 with the full box; WriteCoordinateTransform repeats this call later using whatever
      // BBox is stored then.
      Mivoza.Pdf.Pcl.ContentOperatorWriter.WritePageRotation(graphics.ContentStream.InternalStream, 0, 0, width, height, 0);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the form x-object dictionary container.
    /// </summary>
    public PdfCosDictionary CosDictionary
    {
      get { return contentStreamContainer; }
    }

    /// <summary>
    /// Gets the width of the form x-object.
    /// </summary>
    public virtual double Width
    {
      get
      {
        // Recomputed from the BBox on every call: for [10, 20, 210, 120] the width is 210 - 10 =
        // 200.
        PdfCosArray bBoхArray = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
        double left = bBoхArray.GetElementAsNumber(0);
        double right = bBoхArray.GetElementAsNumber(2);

        return right - left;
      }
    }

    /// <summary>
    /// Gets the height of the form x-object.
    /// </summary>
    public virtual double Height
    {
      get
      {
        // Index 3 minus index 1: for [10, 20, 210, 120] the height is 120 - 20 = 100.
        PdfCosArray bBoхArray = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
        double top = bBoхArray.GetElementAsNumber(1);
        double bottom = bBoхArray.GetElementAsNumber(3);

        return bottom - top;
      }
    }

    /// <summary>
    /// Gets PdfGraphics for the form x-object.
    /// </summary>
    public PdfGraphics Graphics
    {
      get { return graphics; }
    }

    /// <summary>
    /// Gets or sets PdfMeasure for the form x-object.
    /// </summary>
    public PdfMeasure Measure
    {
      get { return measure; }
      set
      {
        measure = value;

        // The dictionary receives the CosDictionary object, while the getter returns the wrapper
        // that was assigned. Assigning null writes null into the Measure entry.
        if (measure != null)
        {
          contentStreamContainer[PdfNames.Measure] = measure.CosDictionary;
        }
        else
        {
          contentStreamContainer[PdfNames.Measure] = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets PdfPointData  for the form x-object.
    /// </summary>
    public PdfPointData PointData
    {
      get { return pointData; }
      set
      {
        pointData = value;

        if (pointData != null)
        {
          contentStreamContainer[PdfNames.PtData] = pointData.CosDictionary;
        }
        else
        {
          contentStreamContainer[PdfNames.PtData] = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets PdfGroupXObject for the form x-object.
    /// </summary>
    public PdfGroupXObject TransparencyGroup
    {
      get { return transparencyGroup; }
      set
      {
        transparencyGroup = value;

        if (transparencyGroup != null)
        {
          contentStreamContainer[PdfNames.Group] = transparencyGroup.CosDictionary;
        }
        else
        {
          contentStreamContainer[PdfNames.Group] = null;
        }
      }
    }

    /// <summary>
    /// Gets or sets PdfMatrix for the form x-object.
    /// </summary>
    public PdfMatrix Matrix
    {
      get
      {
        PdfMatrix matrix = null;
        // Returns null unless Matrix holds an array of exactly six numbers, so a missing or
        // differently sized entry reads as no matrix.
        PdfCosArray array = contentStreamContainer[PdfNames.Matrix] as PdfCosArray;

        if (array != null && array.Length == 6)
        {
            matrix = new PdfMatrix(array.ToDoubleArray());
        }
        return matrix;
      }
      set
      {
        if (value != null)
        {
          // Written in PDF matrix order a b c d e f, the same order the getter hands back to
          // PdfMatrix.
          contentStreamContainer[PdfNames.Matrix] = new PdfCosArray(new double[]
         {
           value.M11, 
           value.M12, 
           value.M21, 
           value.M22, 
           value.TX, 
           value.TY
         });
        }
        else
        {
          contentStreamContainer[PdfNames.Matrix] = null;
        }
      }
    }

    #endregion

 


    #region Methods

    /// <summary>
    /// Appends two cm operations, a translate by Height and then a scale of y by -1, so a point (x,
    /// y) lands at (x, Height - y). With Height 50, y = 10 becomes 40, and y then runs downward
    /// from the top edge.
    /// </summary>
    internal override void DisableAction()
    {
      Mivoza.Pdf.Pcl.ContentOperatorWriter.ConcatMatrix(graphics.ContentStream.InternalStream, 1, 0, 0, 1, 0, Height);
      Mivoza.Pdf.Pcl.ContentOperatorWriter.ConcatMatrix(graphics.ContentStream.InternalStream, 1, 0, 0, -1, 0, 0);
    }

    /// <summary>
    /// Uses the BBox stored now, not the size given at construction, so a BBox changed later is
    /// honored.
    /// </summary>
    internal override void WriteCoordinateTransform()
    {
      PdfCosArray bBoх = contentStreamContainer[PdfNames.BBox] as PdfCosArray;
      double left = bBoх.GetElementAsNumber(0);
      double top = bBoх.GetElementAsNumber(1);
      double right = bBoх.GetElementAsNumber(2);
      double bottom = bBoх.GetElementAsNumber(3);

      Mivoza.Pdf.Pcl.ContentOperatorWriter.WritePageRotation(graphics.ContentStream.InternalStream, left, top, right, bottom, 0);
    }

    /// <summary>
    /// Initializes a new instance of PdfFormXObject class.
    /// </summary>
    /// <param name="cosFormXObject">The form x-object dictionary.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public PdfFormXObject(PdfCosStream cosFormXObject)
      : base(cosFormXObject)
    {
      // Forces Subtype to Form but leaves Type as found and does not create a new block stream as
      // the other constructors do.
      contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
      graphics = new PdfGraphics(this);
      graphics.ContentStream = contentStreamContainer as PdfCosStream;

      // Only Group is wrapped back into a field; Measure and PtData entries are not read, so those
      // getters return null until assigned.
      PdfCosDictionary group = contentStreamContainer[PdfNames.Group] as PdfCosDictionary;
      if (group != null)
      {
        transparencyGroup = PdfGroupXObject.CreateFromCosDictionary(group);
      }
    }

    internal PdfFormXObject(PdfImage image) : base(new PdfCosStream())
    {
      contentStreamContainer[PdfNames.Type] = PdfNames.XObject;
      contentStreamContainer[PdfNames.Subtype] = PdfNames.Form;

      // The box takes the image's LogicalWidth and LogicalHeight.
      double width = image.LogicalWidth;
      double height = image.LogicalHeight;

      PdfCosArray bBoхArray = new PdfCosArray(new double[] { 0, 0, width, height });
      contentStreamContainer[PdfNames.BBox] = bBoхArray;

      PdfCosArray procSetArray = new PdfCosArray();
      procSetArray.Add(new PdfCosName("/PDF"));
      procSetArray.Add(new PdfCosName("/Text"));
      procSetArray.Add(new PdfCosName("/ImageB"));
      procSetArray.Add(new PdfCosName("/ImageC"));

      PdfCosDictionary resourcesDict = new PdfCosDictionary();
      resourcesDict[PdfNames.ProcSet] = procSetArray;
      contentStreamContainer[PdfNames.Resources] = resourcesDict;
      this.graphics = new PdfGraphics(this);
      this.graphics.ContentStream = contentStreamContainer as PdfCosStream;
      this.graphics.ContentStream.InternalStream = new PdfBlockStream();
      Mivoza.Pdf.Pcl.ContentOperatorWriter.WritePageRotation(this.graphics.ContentStream.InternalStream, 0, 0, width, height, 0);

      var origin = image.Orientation;
      // The orientation is set to TopLeft for the draw and restored afterwards; the switch below
      // supplies the rotation and flip for the original value instead.
      image.Orientation = PdfImageOrientation.TopLeft;
      var logicalOri = origin;
      // Each case passes DrawImage two coordinates, two sizes, an angle and optionally a
      // horizontal flip. RightTop and LeftBottom pass height and width swapped as the sizes, while
      // the other turned cases do not.
      switch (logicalOri)
      {
        case PdfImageOrientation.TopLeft:
          this.graphics.DrawImage(image, 0, 0, width, height);
          break;
        case PdfImageOrientation.TopRight:
          this.graphics.DrawImage(image, 0, 0, width, height, 0, PdfFlipDirection.HorizontalFlip);
          break;
        case PdfImageOrientation.BottomRight:
          this.graphics.DrawImage(image, width, height, width, height, 180);
          break;
        case PdfImageOrientation.BottomLeft:
          this.graphics.DrawImage(image, width, height, width, height, 180, PdfFlipDirection.HorizontalFlip);
          break;
        case PdfImageOrientation.LeftTop:
          this.graphics.DrawImage(image, width, 0, width, height, -90, PdfFlipDirection.HorizontalFlip);
          break;
        case PdfImageOrientation.RightTop:
          this.graphics.DrawImage(image, width, 0, height, width, -90);
          break;
        case PdfImageOrientation.RightBottom:
          this.graphics.DrawImage(image, 0, height, width, height, 90, PdfFlipDirection.HorizontalFlip);
          break;
        case PdfImageOrientation.LeftBottom:
          this.graphics.DrawImage(image, 0, height, height, width, 90);
          break;
        // Any orientation not listed above is drawn the same way as TopLeft.
        default:
          this.graphics.DrawImage(image, 0, 0, width, height);
          break;
      }
      image.Orientation = origin;
    }

    #endregion

  }
}
