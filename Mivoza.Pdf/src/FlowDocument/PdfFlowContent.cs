using System;

using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
    /// <summary>
    /// Base class for all flow content object, Lines, Pargraphs, Table, etc.
    /// </summary>
    public abstract partial class PdfFlowContent
    {
        /// <summary>
        /// Constructs the new flow content.
        /// </summary>
        public PdfFlowContent()
        {
            // Both margin objects start non-null, and the setters keep them so, so layout code can
            // read them without checks.
            innerMargins = new PdfFlowContentMargins();
            outerMargins = new PdfFlowContentMargins();
        }

        /// <summary>
        /// Inner margins of the flow content. How much content is shifted to the 
        /// left, right, top or bottom of the layout region.
        /// </summary>
        public PdfFlowContentMargins InnerMargins
        {
			get { return innerMargins; }
            set 
			{ 
				if (value == null)
				{
					throw new ArgumentNullException("InnerMargins");
				}
				innerMargins = value; 
			}
        }

        /// <summary>
        /// Outer margins of the flow content. How much space is required around content 
        /// when content is laid out.
        /// </summary>
        public PdfFlowContentMargins OuterMargins
        {
			get { return outerMargins; }
            set
			{
				if (value == null)
				{
					throw new ArgumentNullException("OuterMargins");
				}
				outerMargins = value; 
			}
        }

        /// <summary>
        /// Background brush of the flow content which acts as a fill brush when
        /// flow content is laid out.
        /// </summary>
        public PdfBrush Background
        {
			get { return background; }
			set { background = value; }
        }

        /// <summary>
        /// Destination name of the flow content object which is used when content is laid out
        /// to create anchor for destination.
        /// </summary>
        public string DestinationName
        {
			get { return destinationName; }
			set { destinationName = value; }
        }

        /// <summary>
        /// Custom tag object of the flow content. Mivoza PDF does not use  
        /// this object at all, and can be used for user purposes to store 
        /// additional information whatever is needed.
        /// </summary>
        public object Tag
        {
			get { return tag; }
			set { tag = value; }
        }

        internal virtual PdfGraphicAlign VerticalAlignment
        {
            get { return PdfGraphicAlign.Near; }
        }

        internal virtual void DistributeLeafs()
        {

        }
        /// <summary>
        /// Base content reports one unit laid out and leaves yOffset unchanged; derived content
        /// overrides this.
        /// </summary>
        internal virtual int PerformLayoutCore(double x, double y, double width, double height, PdfVisualRectangle[] boundsArray, 
            ref double yOffset)
        {
            return 1;
        }

        /// <summary>
        /// Base content draws nothing; derived content supplies drawing.
        /// </summary>
        internal virtual void DrawContent(PdfGraphics pdfGraphics, double x, double y, double width, double height, 
            double verticalAlignmentYOffset, PdfVisualRectangle[] boundsArray)
        {

        }

        /// <summary>
        /// Gets the content height of the flow content.
        /// </summary>
        /// <param name="width">With at which the content height should be measured.</param>
        /// <param name="recalculate">Value indicating whether content height should be 
        /// recomputed for specified with or not.</param>
        /// <returns>Computed height.</returns>
        public double GetContentHeight(double width, bool recalculate)
        {
            if (recalculate)
            {
                // Resetting the cached width forces the height to be recomputed even when the same
                // width was measured before.
                this.widthForContentHeight = 0;
            }
            return GetContentHeight(width);
        }

		/// <summary>
		/// Cached height and the width it was measured at; a width of 0 marks the cache as stale.
		/// </summary>
		protected double contentHeight;
		protected double widthForContentHeight;

        PdfFlowContentMargins innerMargins;
        PdfFlowContentMargins outerMargins;
        PdfBrush background;
        string destinationName;
        object tag;
    }
}
