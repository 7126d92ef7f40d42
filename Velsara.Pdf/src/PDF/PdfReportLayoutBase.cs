/*
 * Lays out the shared frame of a paged report and provides helpers that subclasses use to place
 * content. The constructor stores the report data and culture, runs the InitAdditionalReportData
 * hook, draws the first page's header and footer through InitPage, and passes the returned start
 * height to GenerateContent. Vertical positions travel as a running used height that grows down
 * the page, and each drawing helper returns the height below what it drew. All text goes through
 * the shared StringLayout, StringAppearance and font objects. Helpers overwrite these, and a few
 * of them read values that the helper before them left behind.
 */
using System.Collections.Generic;
using Velsara.Common.Models;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Resources;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;

namespace Velsara.Pdf.PDF
{
	/// <summary>
	/// TReportData must be a ReportLayoutData. Its CompanyName, ReportName, IdentificationNumber,
	/// CreationTime and CultureInfo feed the header drawn on each page.
	/// </summary>
	public abstract class PdfReportLayoutBase<TReportData> : PdfSet where TReportData : ReportLayoutData
	{

		/// <summary>
		/// Set once by the constructor. Subclasses read their report values from it.
		/// </summary>
		protected TReportData ReportData;
		/// <summary>
		/// Printed at the bottom left of each footer. A null or empty value leaves that spot blank.
		/// </summary>
		private readonly string createdInLabel;

		private const int PageHeaderSpacing = 10;
		private const int DoubleLineSpacing = 2;

		protected const int PartialReportSpacing = 20;
		protected const double HeadlineLineHeight = 1.5;
		protected const double HeadlineLineDoubleHeight = 2;
		protected const double LineHeight = 1.3;
		protected const double SpaceBetweenLabels = 25;

		/// <summary>
		/// This is a fraction of the page width. On a 595-point wide page the content inset is 595
		/// × 0.06 = 35.7 points.
		/// </summary>
		protected const float SideContentPadding = 0.06f;
		protected double AbsoluteSideContentPadding => PdfPage.Width * SideContentPadding;

		/// <summary>
		/// Receives the height where content may start on the first page and draws the report body.
		/// It runs inside this base constructor, so when it is called the derived constructor body
		/// has not run yet.
		/// </summary>
		protected abstract double GenerateContent(double usedHeightOfPage);
		/// <summary>
		/// This is the Y of the bottom margin, leaving the same margin below that
		/// AbsoluteTopPadding leaves above.
		/// </summary>
		public double AbsoluteBottomPadding => PdfPage.Height - AbsoluteTopPadding;

		protected PdfReportLayoutBase(TReportData reportData, Dictionary<string, object> context, string createdInLabel, LanguageTypeEnum language) : base(context, language)
		{
			ReportData = reportData;
			this.createdInLabel = createdInLabel;
			PdfCultureInfo = ReportData.CultureInfo;

			StringAppearance.Brush = PdfRendererConstants.BlackBrush;

			// This hook runs before the first page is drawn, so a subclass can derive extra values
			// that its header or content needs.
			InitAdditionalReportData();
			InitDocument();
		}

		protected virtual void InitAdditionalReportData() { }

		private void InitDocument()
		{
			var usedHeightOfPage = InitPage();
			GenerateContent(usedHeightOfPage);
		}

		/// <summary>
		/// Starts a new page and returns where content may begin below its header. Callers must set
		/// their font and layout again afterwards, because the header and footer overwrite them.
		/// </summary>
		protected virtual double AddPage()
		{
			return InitPage();
		}

		/// <summary>
		/// Draws the header from top to bottom, each step starting at the height the previous one
		/// returned: report name, optional detail line, identification line, a fat rule, then 10
		/// points of spacing. The footer is placed from the page bottom and does not change the
		/// returned height.
		/// </summary>
		protected virtual double InitPage()
		{
			base.InitPage();

			var usedHeightOfPage = AbsoluteTopPadding;

			usedHeightOfPage = AddHeadline(usedHeightOfPage);
			usedHeightOfPage = AddHeadDetailLine(usedHeightOfPage);
			usedHeightOfPage = AddIdentificationLine(usedHeightOfPage);
			usedHeightOfPage = AddFatLine(usedHeightOfPage, AbsoluteSidePadding);
			usedHeightOfPage = AddLineIndent(usedHeightOfPage);

			AddFooter();

			return usedHeightOfPage;
		}

		protected virtual double AddHeadline(double usedHeight)
		{
			return PrintReportName(usedHeight);
		}

		protected virtual double AddHeadDetailLine(double usedHeight)
		{
			return usedHeight;
		}

		protected virtual double AddIdentificationLine(double usedHeight)
		{
			// PrintPageNumber and PrintTime reuse the Y and vertical alignment set here by
			// PrintCompanyName, so they must run after it. PrintTime must also follow
			// PrintPageNumber, because it positions itself from the page label's X.
			var companyNameSize = PrintCompanyName(usedHeight);

			PrintPageNumber();
			PrintTime();

			// The identification label starts 25 points to the right of the company name's end.
			var positionX = companyNameSize.Width + AbsoluteSidePadding + SpaceBetweenLabels;
			PrintIdentificationLabel(positionX);

			// The line advances by 1.5 times the company name's height, so 10 points of text gives
			// 15.
			return usedHeight + companyNameSize.Height * HeadlineLineHeight;
		}

		protected PdfSize PrintCompanyName(double usedHeight)
		{
			FontBold.Size = 9;
			// ShortenText gets a 150-point limit and returns the text to draw together with its
			// size tdim. That size sets the box and is returned so the caller can place the next
			// label.
			var shortenedText = BasicPdfRenderer.ShortenText(ReportData.CompanyName, 150, FontBold, out PdfSize tdim);
			StringAppearance.Font = FontBold;
			StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
			StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;
			StringLayout.X = AbsoluteSidePadding;
			StringLayout.Y = usedHeight;
			StringLayout.Width = tdim.Width;
			StringLayout.Height = tdim.Height;
			PdfPage.Graphics.DrawString(shortenedText, StringAppearance, StringLayout);

			return tdim;
		}

		protected virtual void PrintPageNumber()
		{
			// The number is the document's page count at the moment this header is drawn.
			var pageLabel = $"{GetLocalizedString("PageLabel")} {PdfFixedDocument.Pages.Count}";
			FontRegular.Size = 9;
			var measure = PdfTextEngine.MeasureString(pageLabel, FontRegular);
			StringAppearance.Font = FontRegular;
			StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
			StringLayout.X = PdfPage.Width - AbsoluteSidePadding - measure.Width;
			StringLayout.Width = measure.Width;
			StringLayout.Height = measure.Height;
			PdfPage.Graphics.DrawString(pageLabel, StringAppearance, StringLayout);
		}

		protected virtual void PrintTime()
		{
			var printTime = $"{GetLocalizedString("PrintTimeLabel")} {ReportData.CreationTime:dd.MM.yyyy HH:mm:ss}";
			var secondLabelDimension = PdfTextEngine.MeasureString(printTime, FontRegular);
			// Moves left from the page label's X, keeping a 25-point gap between the two labels.
			// The font is still the 9-point regular one set by PrintPageNumber.
			StringLayout.X += -secondLabelDimension.Width - SpaceBetweenLabels;
			StringLayout.Width = secondLabelDimension.Width;
			StringLayout.Height = secondLabelDimension.Height;
			PdfPage.Graphics.DrawString(printTime, StringAppearance, StringLayout);
		}

		protected void PrintIdentificationLabel(double positionX)
		{
			// A null or whitespace number prints the label alone, followed by a space.
			var identificationNumber = string.IsNullOrWhiteSpace(ReportData.IdentificationNumber) ? string.Empty : ReportData.IdentificationNumber;
			var identificationNumberLabel = GetLocalizedString("IdentificationNumberLabel") + " " + identificationNumber;
			var identificationNumberLabelDimension = PdfTextEngine.MeasureString(identificationNumberLabel, FontRegular);
			StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Center;
			StringLayout.X = positionX;
			StringLayout.Width = identificationNumberLabelDimension.Width;
			StringLayout.Height = identificationNumberLabelDimension.Height;
			PdfPage.Graphics.DrawString(identificationNumberLabel, StringAppearance, StringLayout);
		}

		protected double PrintReportName(double usedHeight)
		{
			FontBold.Size = 16;
			var measure = BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(ReportData.ReportName, FontBold);
			StringAppearance.Font = FontBold;
			StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
			StringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;
			StringLayout.X = AbsoluteSidePadding;
			StringLayout.Y = usedHeight;
			StringLayout.Width = measure.Width;
			StringLayout.Height = measure.Height;
			PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(ReportData.ReportName, StringAppearance, StringLayout);

			// Advances by twice the headline height, which leaves space below the name.
			return usedHeight + measure.Height * HeadlineLineDoubleHeight;
		}

		/// <summary>
		/// The label sits at the bottom right and the created-in text at the bottom left, on the
		/// same line. A fat rule is drawn above them at PdfPage.Height - AbsoluteTopPadding -
		/// (label height × 1.3 + rule width). The returned value adds 10 points and matches what
		/// GetFooterHeight computes.
		/// </summary>
		protected virtual double AddFooter()
		{
			FontRegular.Size = 9;
			var footerPHLabelDimension = PdfTextEngine.MeasureString(GetLocalizedString("FooterPHLabel"), FontRegular);
			StringAppearance.Font = FontRegular;
			StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
			StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;
			StringLayout.X = PdfPage.Width - AbsoluteSidePadding - footerPHLabelDimension.Width;
			StringLayout.Y = PdfPage.Height - AbsoluteTopPadding - footerPHLabelDimension.Height;
			StringLayout.Width = footerPHLabelDimension.Width;
			StringLayout.Height = footerPHLabelDimension.Height;
			PdfPage.Graphics.DrawString(GetLocalizedString("FooterPHLabel"), StringAppearance, StringLayout);

			if (!string.IsNullOrEmpty(createdInLabel))
			{
				var createdInLabelDimension = PdfTextEngine.MeasureString(createdInLabel, FontRegular);
				StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
				StringLayout.X = AbsoluteSidePadding;
				StringLayout.Y = PdfPage.Height - AbsoluteTopPadding - createdInLabelDimension.Height;
				StringLayout.Width = createdInLabelDimension.Width;
				StringLayout.Height = createdInLabelDimension.Height;
				PdfPage.Graphics.DrawString(createdInLabel, StringAppearance, StringLayout);
			}

			var usedHeight = footerPHLabelDimension.Height * LineHeight + PdfRendererConstants.FatBlackLine.Width;
			AddFatLine(PdfPage.Height - AbsoluteTopPadding - usedHeight, AbsoluteSidePadding);
			return usedHeight + PageHeaderSpacing;
		}

		/// <summary>
		/// This must stay in step with AddFooter's layout. As a side effect it sets FontRegular to
		/// 9 points.
		/// </summary>
		protected virtual double GetFooterHeight()
		{
			FontRegular.Size = 9;
			var footerPHLabelDimension = PdfTextEngine.MeasureString(GetLocalizedString("FooterPHLabel"), FontRegular);
			return footerPHLabelDimension.Height * LineHeight + GetFatLineHeight() + PageHeaderSpacing;
		}

		protected double AddLine(double usedHeight, double sidePadding)
		{
			// Draws a rule across the page between the given side paddings and returns the height
			// below the rule's stroke width.
			PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, sidePadding, usedHeight, PdfPage.Width - sidePadding,
				usedHeight);
			return usedHeight + PdfRendererConstants.LightBlackLine.Width;
		}

		protected double AddUnderLine(double usedHeight, double xPositionFrom, double xPositionTo)
		{
			// Unlike AddLine, the rule spans only the given X range, such as under a single label.
			PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, xPositionFrom, usedHeight, xPositionTo, usedHeight);
			return usedHeight + PdfRendererConstants.LightBlackLine.Width;
		}

		protected double AddLineIndent(double usedHeightOfPage)
		{
			// Adds the same 10 points that separate the header rule from content.
			usedHeightOfPage += PageHeaderSpacing;
			return usedHeightOfPage;
		}

		protected double GetLineHeight()
		{
			return PdfRendererConstants.LightBlackLine.Width;
		}

		protected double AddFatLine(double usedHeight, double sidePadding)
		{
			PdfPage.Graphics.DrawLine(PdfRendererConstants.FatBlackLine, sidePadding, usedHeight, PdfPage.Width - sidePadding,
				usedHeight);
			return usedHeight + PdfRendererConstants.FatBlackLine.Width;
		}

		protected double GetFatLineHeight()
		{
			return PdfRendererConstants.FatBlackLine.Width;
		}

		protected double AddDoubleLine(double usedHeight, double sidePadding)
		{
			usedHeight = AddLine(usedHeight, sidePadding);
			usedHeight += DoubleLineSpacing;
			usedHeight = AddLine(usedHeight, sidePadding);
			return usedHeight;
		}

		protected double GetDoubleLineHeight()
		{
			var lineHeight = GetLineHeight();
			return 2 * lineHeight + DoubleLineSpacing;
		}

		protected virtual bool ExistsSpaceOnPage(double usedHeight, double newContentHeight)
		{
			// Content may reach the page height less two top paddings and the footer height. For
			// example, an 842-point page, 40-point padding and a 30-point footer allow usedHeight
			// + newContentHeight up to 842 - 80 - 30 = 732.
			return usedHeight + newContentHeight <= PdfPage.Height - 2 * AbsoluteTopPadding - GetFooterHeight();
		}

		/// <summary>
		/// Breaks to a new page when the text would reach the footer; AddPage rewrites StringLayout
		/// and the font while drawing the header and footer, so X, Width, Height, alignments and font
		/// are saved and restored, and Y becomes the new page's content start.
		/// </summary>
		protected void DrawTextAndCheckPageOverflow(string text, PdfSize textDimension)
		{
			var outputX = StringLayout.X;
			var outputWidth = StringLayout.Width;
			var outputAlignment = StringLayout.HorizontalAlign;
			var outputVerticalAlignment = StringLayout.VerticalAlign;
			var outputHeight = StringLayout.Height;
			var outputFont = StringAppearance.Font;
			var outputFontSize = outputFont.Size;
			var footerHeight = GetFooterHeight();
			// GetFooterHeight sets FontRegular to 9 points. When the saved font is FontRegular,
			// this puts its size back.
			outputFont.Size = outputFontSize;
			// The limit here is the bottom margin less the footer height. That is one top padding
			// lower than the limit ExistsSpaceOnPage uses.
			if (StringLayout.Y + textDimension.Height * LineHeight > AbsoluteBottomPadding - footerHeight)
			{
				StringLayout.Y = AddPage();
				StringLayout.X = outputX;
				StringLayout.Width = outputWidth;
				StringLayout.HorizontalAlign = outputAlignment;
				StringLayout.VerticalAlign = outputVerticalAlignment;
				StringLayout.Height = outputHeight;
				StringAppearance.Font = outputFont;
				outputFont.Size = outputFontSize;
			}
			PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(text, StringAppearance, StringLayout);
		}
	}
}
