/*
 * Holds the save context created by BeginSave. It stays null until BeginSave runs, and EndSave
 * reads its formatter and output from it.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics.OptionalContent;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Standards;
using Mivoza.Pdf.DigitalSignatures;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf
{
  public partial class PdfFixedDocument : PdfDocument
  {
    private SaveContext saveWriter;

    internal SaveContext SaveWriter
    {
      get
      {
        return this.saveWriter;
      }
    }
  }
}
