/*
 * Draws a personal data summary for one business partner: a blue headline, a thick rule, a basic
 * data section, a data processing section and a footer. A vertical position, usedHeight, is passed
 * from one Add method to the next, and each method returns the position below what it drew, so the
 * call order fixes the layout. The methods share StringAppearance, StringLayout and the bold and
 * regular fonts, so each one sets font size, alignment and position before measuring or drawing.
 * Rows in the left column can start a new page when their value would not fit. The footer is
 * anchored near the bottom of the page instead of following the content.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Text;
using Velsara.Pdf.Model;
using Velsara.Pdf.Constants;

namespace Velsara.Pdf.PDF
{
    public class PdfPersonalDataCopy : PdfSet
    {
        #region Constants

        const string DateFormat = "d.M.yyyy";

        /// <summary>
        /// Fraction of the page width used as the inner padding for section content; on a 600-wide
        /// page this is 42.
        /// </summary>
        const float SideContentPadding = 0.7f / 10;

        /// <summary>
        /// Absolute X positions: right column labels, left column values in the basic data section,
        /// and values in the processing section.
        /// </summary>
        const int BusinessPartnerRightSectionLabelsPaddingLeft = 360;
        const int BusinessPartnerLeftSectionValuesPaddingLeft = 111;
        const int PersonalDataProcessingSectionValuesPaddingLeft = 185;

        /// <summary>
        /// Multipliers of a text height that add extra space. LineHeightMargin turns 1.3 into 0.3
        /// of that height.
        /// </summary>
        const double LineHeight = 1.3;
        const double HeadlineLineHeight = 1.5;
        const int SmallFontSize = 8;
        const int FontSize = 9;
        const int LargeFontSize = 11;
        const int HeadlineFontSize = 16;

        #endregion

        readonly LanguageTypeEnum language;
        readonly PersonalDataCopyBase personalData;

        double AbsoluteSideContentPadding => PdfPage.Width * SideContentPadding;

        public PdfPersonalDataCopy(PersonalDataCopyBase personalData, Dictionary<string, object> context, LanguageTypeEnum languageTypeEnum)
            : base(context, languageTypeEnum)
        {
            this.personalData = personalData;

            language = languageTypeEnum;
            // Rendering happens in the constructor, so the document is complete once construction
            // returns.
            InitDocument();
        }

        void InitDocument()
        {
            InitPage();

            // Each step takes the previous step's returned position, so reordering these calls
            // moves the sections on the page.
            var usedHeight = AbsoluteTopPadding;
            usedHeight = AddHeadline(usedHeight);
            usedHeight = AddFatLine(usedHeight, AbsoluteSidePadding);
            usedHeight = AddBusinessPartnerSection(usedHeight);
            usedHeight = AddPersonalDataProcessingSection(usedHeight);
            AddFooter(usedHeight);
        }

        protected double AddFatLine(double usedHeight, double sidePadding)
        {
            PdfPage.Graphics.DrawLine(PdfRendererConstants.FatBlackLine, sidePadding, usedHeight, PdfPage.Width - sidePadding, usedHeight);
            // Advances by the pen width so the next element starts below the line.
            return usedHeight + PdfRendererConstants.FatBlackLine.Width;
        }

        double LineHeightMargin => LineHeight - 1;

        double AddHeadline(double usedHeight)
        {
            // The shared bold font is resized here, and later methods set their own size before
            // they measure.
            FontBold.Size = HeadlineFontSize;
            var nameLabelSize = PdfTextEngine.MeasureString(GetLocalizedString("PersonalDataCopy"), FontBold);

            StringAppearance.Font = FontBold;
            StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;
            StringLayout.X = AbsoluteSidePadding;
            StringLayout.Y = usedHeight;
            StringLayout.Width = nameLabelSize.Width;
            StringLayout.Height = nameLabelSize.Height;

            PdfPage.Graphics.DrawString(GetLocalizedString("PersonalDataCopy"), StringAppearance, StringLayout);
            // Leaves half the headline height as space below it: a 20-high headline advances by
            // 30.
            return usedHeight + nameLabelSize.Height * HeadlineLineHeight;
        }

        double AddBusinessPartnerSection(double usedHeight)
        {
            // Right column rows run on their own chain of positions (phone, mobile, email, web),
            // which starts at the same height as the left column chain after the section headline.
            // The calls are interleaved, but each chain only uses its own previous result.
            usedHeight = AddSectionRectangleWithHeadline(usedHeight, GetLocalizedString("BasicData"));
            var phone = AddLabelWithDataInRightColumn(usedHeight, GetLocalizedString("Phone"), personalData.Phone);
            usedHeight = AddLabelWithValuesInLeftColumnWithSmallPadding(usedHeight, GetLocalizedString("Company"), personalData.CompanyName);
            usedHeight = AddLabelWithValuesInLeftColumnWithSmallPadding(usedHeight, GetLocalizedString("Division"), personalData.Division);
            var mobilePhone = AddLabelWithDataInRightColumn(phone, GetLocalizedString("MobilePhone"), personalData.MobilePhone);
            usedHeight = AddLabelWithValuesInLeftColumnWithSmallPadding(usedHeight, GetLocalizedString("Name"), personalData.Name);

            var email = AddLabelWithDataInRightColumn(mobilePhone, GetLocalizedString("Email"), personalData.Email);
            usedHeight = AddLabelWithValuesInLeftColumnWithSmallPadding(usedHeight, GetLocalizedString("Street"), personalData.Street);
            // The web row's result is discarded, and the section's returned height comes only from
            // the left column chain.
            AddLabelWithDataInRightColumn(email, GetLocalizedString("Web"), personalData.Web);
            
            // Without a ZIP only the city is shown; otherwise it is "ZIP City".
            usedHeight = AddLabelWithValuesInLeftColumnWithSmallPadding(usedHeight, GetLocalizedString("ZipAndCity"), string.IsNullOrEmpty(personalData.ZIP) ? personalData.City : $"{personalData.ZIP} {personalData.City}");
            usedHeight = AddLabelWithValuesInLeftColumnWithSmallPadding(usedHeight, GetLocalizedString("Country"), personalData.Country);

            usedHeight = AddLabelWithValuesInLeftColumnWithSmallPadding(usedHeight, GetLocalizedString("IC"), personalData.IC);
            usedHeight = AddLabelWithValuesInLeftColumnWithSmallPadding(usedHeight, GetLocalizedString("DIC"), personalData.DIC);
            // The extra tax identifier row is added only for Slovak output.
            if (language == LanguageTypeEnum.Slovak)
            {
                usedHeight = AddLabelWithValuesInLeftColumnWithSmallPadding(usedHeight, GetLocalizedString("IcDph"), personalData.ICDPH);
            }

            return usedHeight;
        }

        double AddPersonalDataProcessingSection(double usedHeight)
        {
            const int SectionDistanceFromUpperElement = 6;

            usedHeight += SectionDistanceFromUpperElement;
            usedHeight = AddSectionRectangleWithHeadline(usedHeight, GetLocalizedString("PersonalDataProcessing"));

            // Picks the company name, or the person's name if there is none, and adds the IC when
            // one is given.
            var dataManagerName = GetDataManagerName(personalData.DataManagerCompanyName, personalData.DataManagerName, personalData.DataManagerIC);
            usedHeight = AddLabelWithValuesInLeftColumnWithLargerPadding(usedHeight, GetLocalizedString("DataManager"), dataManagerName);

            // The value is a localized text, not a field of the personal data.
            usedHeight = AddLabelWithValuesInLeftColumnWithLargerPadding(usedHeight, GetLocalizedString("InformationProcessors"), GetLocalizedString("VelsaraAndQuaretix"));
            usedHeight = AddLabelWithValuesInLeftColumnWithLargerPadding(usedHeight, GetLocalizedString("DataProtectionOfficer"), personalData.DataProtectionOfficer);
            usedHeight = AddLabelWithValuesInLeftColumnWithLargerPadding(usedHeight, GetLocalizedString("Note"), personalData.Note);

            return usedHeight;
        }

        protected void AddFooter(double usedHeight)
        {
            double lineHeight = 10;
            // Baseline of the issuer and date row, 90 units above the page bottom. The notice
            // block is placed above this row.
            double actualHeight = PdfPage.Height - 90;
            double fullHeight = 0;

            FontBold.Size = FontSize;
            var issuedWithColon = PdfTextEngine.MeasureString(GetLocalizedString("VystavilPopisek"), FontBold);
            var issuedWithColonAppearance = new PdfStringAppearanceOptions() { Font = FontBold };
            var issuedWithColonLayout = new PdfStringLayoutOptions()
            {
                HorizontalAlign = PdfStringHorizontalAlign.Left,
                VerticalAlign = PdfStringVerticalAlign.Bottom,
                X = AbsoluteSideContentPadding,
                Y = actualHeight,
                Width = issuedWithColon.Width,
                Height = issuedWithColon.Height
            };

            FontRegular.Size = FontSize;
            // Context must hold "UserFullName"; a missing key makes the dictionary indexer throw,
            // and a value that isn't a string measures and draws as null.
            var user = PdfTextEngine.MeasureString(Context["UserFullName"] as string, FontRegular);
            var userAppearance = new PdfStringAppearanceOptions() { Font = FontRegular };
            var userLayout = new PdfStringLayoutOptions()
            {
                HorizontalAlign = PdfStringHorizontalAlign.Left,
                VerticalAlign = PdfStringVerticalAlign.Bottom,
                X = 111,
                Y = actualHeight,
                Width = user.Width,
                Height = user.Height
            };

            FontBold.Size = FontSize;
            var issued = PdfTextEngine.MeasureString(GetLocalizedString("IssuedWithColon"), FontBold);
            var issuedAppearance = new PdfStringAppearanceOptions() { Font = FontBold };
            var issuedLayout = new PdfStringLayoutOptions()
            {
                HorizontalAlign = PdfStringHorizontalAlign.Left,
                VerticalAlign = PdfStringVerticalAlign.Bottom,
                X = 430,
                Y = actualHeight,
                Width = issued.Width,
                Height = issued.Height
            };

            FontRegular.Size = FontSize;
            var actualDate = PdfTextEngine.MeasureString(DateTime.Today.Date.ToString(DateFormat), FontRegular);
            var actualDateAppearance = new PdfStringAppearanceOptions() { Font = FontRegular };
            var actualDateLayout = new PdfStringLayoutOptions()
            {
                HorizontalAlign = PdfStringHorizontalAlign.Left,
                VerticalAlign = PdfStringVerticalAlign.Bottom,
                X = 510,
                Y = actualHeight,
                Width = actualDate.Width,
                Height = actualDate.Height
            };

            // Footer height = date row height + 10 + wrapped notice height. With 11, 10 and 20 on
            // an 842-high page, the notice top is at 842 - 90 - 41 = 711.
            fullHeight += issued.Height;
            fullHeight += lineHeight;
            FontRegular.Size = SmallFontSize;
            // The notice wraps across the full content width at the small font size; a null notice
            // counts as empty.
            var noticeSizeWidth = PdfTextEngine.GetStringHeight(personalData.Notice ?? string.Empty, FontRegular, PdfPage.Width - AbsoluteSideContentPadding * 2);
            fullHeight += noticeSizeWidth;
            actualHeight -= fullHeight;


            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.X = AbsoluteSideContentPadding;
            StringLayout.Y = actualHeight;
            StringLayout.Width = PdfPage.Width - AbsoluteSideContentPadding * 2;
            StringLayout.Height = noticeSizeWidth;

            // If the content already runs below the notice top, the footer goes on a fresh page.
            // The layouts computed above are reused there, so the footer keeps the same positions.
            if (usedHeight > actualHeight)
            {
                InitPage();
            }

            PdfPage.Graphics.DrawString(GetLocalizedString("VystavilPopisek"), issuedWithColonAppearance, issuedWithColonLayout);
            PdfPage.Graphics.DrawString(Context["UserFullName"] as string, userAppearance, userLayout);
            PdfPage.Graphics.DrawString(GetLocalizedString("IssuedWithColon"), issuedAppearance, issuedLayout);
            PdfPage.Graphics.DrawString(DateTime.Today.Date.ToString(DateFormat), actualDateAppearance, actualDateLayout);
            PdfPage.Graphics.DrawString(personalData.Notice ?? string.Empty, StringAppearance, StringLayout);
        }

        double AddSectionRectangleWithHeadline(double usedHeight, string headline)
        {
            const int SectionDistanceFromUpperElement = 6;
            const int LabelDistanceToRectangle = 3;
            const int RectangleTopPadding = 2;

            FontBold.Size = LargeFontSize;
            var sectionHeadlineSize = PdfTextEngine.MeasureString(headline, FontBold);

            // The gap above the box is 0.6 of the headline height plus 6; a 14-high headline gives
            // 8.4 + 6 = 14.4.
            usedHeight += sectionHeadlineSize.Height * LineHeightMargin * 2 + SectionDistanceFromUpperElement;

            // The box is 5 taller than the headline text and spans the page between the outer side
            // paddings.
            PdfPage.Graphics.DrawRectangle(PdfRendererConstants.LightBlackLine, AbsoluteSidePadding, usedHeight, PdfPage.Width - 2 * AbsoluteSidePadding, sectionHeadlineSize.Height + 5);
            usedHeight += RectangleTopPadding;


            StringAppearance.Font = FontBold;
            StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;
            StringLayout.X = AbsoluteSideContentPadding;
            StringLayout.Y = usedHeight;
            StringLayout.Width = sectionHeadlineSize.Width;
            StringLayout.Height = sectionHeadlineSize.Height;

            PdfPage.Graphics.DrawString(headline, StringAppearance, StringLayout);
            // The first row of the section starts 3 below the headline text.
            return usedHeight + sectionHeadlineSize.Height + LabelDistanceToRectangle;
        }

        double AddLabelWithValuesInLeftColumnWithSmallPadding(
            double usedHeight,
            string label,
            string value)
        {
            const int SmallLabelWidthPaddingReduction = 20;

            // Left column values in the basic data section wrap at 249 - 20 = 229 units, starting
            // at X = 111, which keeps them clear of the right column labels at X = 360.
            var maxWidth = 249;
            maxWidth -= SmallLabelWidthPaddingReduction;
            return AddLabelWithValuesInLeftColumn(usedHeight, label, value, BusinessPartnerLeftSectionValuesPaddingLeft, maxWidth);
        }

        double AddLabelWithValuesInLeftColumnWithLargerPadding(
            double usedHeight,
            string label,
            string value)
        {
            // Values start at X = 185 and may use the rest of the page width up to the right
            // content padding.
            var maxWidth = PdfPage.Width - AbsoluteSideContentPadding - PersonalDataProcessingSectionValuesPaddingLeft;
            return AddLabelWithValuesInLeftColumn(usedHeight, label, value, PersonalDataProcessingSectionValuesPaddingLeft, maxWidth);
        }

        /// <summary>
        /// Draws a bold label at the content padding and its regular, wrapped value at
        /// valuePaddingLeft on the same row. It returns the position below the value: one line
        /// height times the number of wrapped lines, at least one. The label's own height is not
        /// added in the normal path, because the label and the value share the row.
        /// </summary>
        double AddLabelWithValuesInLeftColumn(
            double usedHeight,
            string label,
            string value,
            int valuePaddingLeft,
            double valueMaxWidth)
        {
            const double IndentLabelFromTop = 9.2;

            // Every row starts 9.2 below the previous one, in addition to the previous row's
            // height.
            usedHeight += IndentLabelFromTop;
            FontBold.Size = FontSize;
            var labelSize = PdfTextEngine.MeasureString(label, FontBold);

            var labelAppearance = new PdfStringAppearanceOptions()
            {
                Font = FontBold
            };

            var labelLayout = new PdfStringLayoutOptions()
            {
                HorizontalAlign = PdfStringHorizontalAlign.Left,
                VerticalAlign = PdfStringVerticalAlign.Top,
                X = AbsoluteSideContentPadding,
                Y = usedHeight,
                Width = labelSize.Width,
                Height = labelSize.Height
            };

            // A null value is drawn and measured as empty, so it still takes one line.
            if (value == null)
            {
                value = string.Empty;
            }
            FontRegular.Size = FontSize;
            var valueSize = PdfTextEngine.MeasureString(value, FontRegular);

            var valueHeight = PdfTextEngine.GetStringHeight(value, FontRegular, valueMaxWidth);
            var wrappedLines = PdfTextEngine.WrapString(value, FontRegular, valueMaxWidth);

            var valueAppearance = new PdfStringAppearanceOptions()
            {
                Font = FontRegular,
            };

            var valueLayout = new PdfStringLayoutOptions()
            {
                HorizontalAlign = PdfStringHorizontalAlign.Left,
                VerticalAlign = PdfStringVerticalAlign.Top,
                X = valuePaddingLeft,
                Y = usedHeight,
                Width = valueMaxWidth,
                Height = valueHeight
            };

            //add new page when text would not fit into actual one

            var availableHeight = PdfPage.Height - usedHeight;
            var topPadding = AbsoluteTopPadding;



            // The row stays on this page only if more than the top padding is left below the
            // value. With page 842, row 700, value 30 and padding 40: 142 - 30 = 112 > 40, so it
            // is drawn here.
            if (availableHeight - valueHeight > topPadding)
            {
                PdfPage.Graphics.DrawString(label, labelAppearance, labelLayout);
                PdfPage.Graphics.DrawString(value, valueAppearance, valueLayout);
            }
            else
            {
                // On a new page the label sits at the top padding, and the value moves below it to
                // the content padding instead of beside it.
                InitPage();
                usedHeight = AbsoluteTopPadding;
                labelLayout.Y = usedHeight;

                PdfPage.Graphics.DrawString(label, labelAppearance, labelLayout);
                usedHeight += labelLayout.Height;

                valueLayout.X = AbsoluteSideContentPadding;
                valueLayout.Y = usedHeight;
                // The value is clipped to the page height minus the top padding twice and the
                // label height, so a very long value is cut off rather than continued.
                var remainingPageHeight = PdfPage.Height - AbsoluteTopPadding - topPadding - labelLayout.Height;
                if (valueHeight > remainingPageHeight)
                {
                    valueLayout.Height = remainingPageHeight;
                }

                PdfPage.Graphics.DrawString(value, valueAppearance, valueLayout);
            }


            int numberOfNeededHeightLines = wrappedLines.Count == 0 ? 1 : wrappedLines.Count;
            return usedHeight + valueSize.Height * numberOfNeededHeightLines;
        }

        double AddLabelWithDataInRightColumn(
            double usedHeight,
            string label,
            string value)
        {
            const double IndentLabelFromTop = 9.2;
            // Right column values start at X = 421, 61 units right of their labels.
            const int LabelValue2SmallX = 421;

            usedHeight += IndentLabelFromTop;
            FontBold.Size = FontSize;
            var labelSize = PdfTextEngine.MeasureString(label, FontBold);

            StringAppearance.Font = FontBold;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.X = BusinessPartnerRightSectionLabelsPaddingLeft;
            StringLayout.Y = usedHeight;
            StringLayout.Width = labelSize.Width;
            StringLayout.Height = labelSize.Height;

            PdfPage.Graphics.DrawString(label, StringAppearance, StringLayout);



            if (value == null)
            {
                value = string.Empty;
            }
            FontRegular.Size = FontSize;
            var valueSize = PdfTextEngine.MeasureString(value, FontRegular);
            // The value wraps at its own measured width, so it normally takes one line. A width of
            // 1 replaces zero so that empty values don't wrap at zero width.
            var wrappedLines = PdfTextEngine.WrapString(value, FontRegular, valueSize.Width == 0 ? 1 : valueSize.Width);

            StringAppearance.Font = FontRegular;
            StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            StringLayout.X = LabelValue2SmallX;
            StringLayout.Y = usedHeight;
            StringLayout.Width = valueSize.Width;
            StringLayout.Height = valueSize.Height;

            // There is no page break check in the right column; it is drawn wherever the given
            // position points.
            PdfPage.Graphics.DrawString(value, StringAppearance, StringLayout);
            int numberOfNeededHeightLines = wrappedLines.Count == 0 ? 1 : wrappedLines.Count;
            return usedHeight + valueSize.Height * numberOfNeededHeightLines;
        }

        /// <summary>
        /// Company name wins over the person's name. An IC appends ", " followed by the localized
        /// IC label and the number. For example, an empty company, the name "N" and the IC "123"
        /// give "N, " + label + " 123". With no name and no IC, the result is whatever companyName
        /// was, possibly null.
        /// </summary>
        string GetDataManagerName(string companyName, string name, string ic)
        {
            var result = companyName;
            if (string.IsNullOrEmpty(result))
            {
                result = name;
            }

            if (!string.IsNullOrEmpty(ic))
            {
                result = $"{result}, {GetLocalizedString("IC")} {ic}";
            }

            return result;
        }
    }
}
