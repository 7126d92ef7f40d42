/*
 * Draws the header block of a document page: a supplier column on the left with an optional logo,
 * address, registration numbers and contacts; on the right, either payment symbols or a creation
 * date, above a framed customer box; and a framed bank-account box at the lower left. All sections
 * write through the shared PdfSet state (fonts, string appearance and layout rectangle). Each
 * method sets the font size, brush and layout fields it needs, and any field it leaves alone keeps
 * the value the previous call set. PrintComponent calls the sections in a fixed order and passes y
 * values either in points or as fractions of the page height. On the right, each section's
 * returned y feeds the next section, while most of the supplier column sits at fixed page
 * fractions.
 */
using System;
using System.Globalization;
using System.Text;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Extensions;
using Velsara.Pdf.Resources;
using Mivoza.Pdf.Graphics;

namespace Velsara.Pdf.Components.CustomerAndSupplier
{
    public class CustomerAndSupplierComponent : PdfComponentBase<CustomerAndSupplierModel>
    {
        /// <summary>
        /// This value is used both as a vertical fraction (the bank box is 0.07 of the page tall)
        /// and as a horizontal one (the left edge of the supplier and bank labels is at 0.07 of the
        /// page width). Changing it moves that text as well as resizing the box.
        /// </summary>
        private const double RelativeBankAccountBoxHeight = 0.07f;

        /// <summary>
        /// Height PrintComponent takes from its start down to the bottom of the buyer and bank
        /// boxes. The numbers or the date row returns its start plus 1.3, which is added to the
        /// start, and the buyer box is 0.196 of the page tall.
        /// </summary>
        public override double CalculateHeight()
        {
            // The float sum is 0.196, the same as the customer frame height in AddCustomerSection.
            // For example, a start of 20 on an 800-tall page gives 20 + 1.3 + 156.8 = 178.1.
            double customerBoxHeight = (0.09f + 0.056f + 0.05f) * PdfSet.PdfPage.Height;
            return AbsoluteStartPointY + 1.3 + customerBoxHeight;
        }

        /// <summary>
        /// Returns the bottom y, in points, of the bank and customer frames. Each ordering section
        /// returns its start plus 1.3, and only one of them draws, so absolute becomes 2 × start +
        /// 1.3. For a start of 20 on an 800-tall page, that is 41.3: the customer frame spans 41.3
        /// to 198.1, and the bank frame is drawn from 142.1, so both end at 198.1, which equals
        /// start + CalculateHeight().
        /// </summary>
        public override double PrintComponent()
        {
            // relativePointY(počiatočný bod tlačenia).
            double absolute = AbsoluteStartPointY;
            // The supplier column's positions come from this start and from fixed page fractions,
            // so the right-hand sections below are placed from the start alone.
            AddSupplierSection(AbsoluteStartPointY);

            // nastavi nam po y-ovu suradnicu pod pridanu sekciu
            absolute += AddDocumentNumbersSection(absolute / PdfSet.PdfPage.Height);
            // nastavi nam po y-ovu suradnicu pod pridanu sekciu
            absolute += AddDateOfCreatedReportSection(absolute / PdfSet.PdfPage.Height);

            // The value is converted back to a fraction because AddCustomerSection works in
            // page-height fractions. It returns the frame bottom in points, which replaces
            // absolute rather than adding to it.
            absolute = AddCustomerSection(absolute / PdfSet.PdfPage.Height);

            // Subtracting the bank frame height makes the bank frame end at the same y as the
            // customer frame, so it sits beside the customer frame's lower part. AddBankAccount
            // returns that shared bottom.
            return AddBankAccount(((absolute - GetBankAccountHeight()) / PdfSet.PdfPage.Height));
        }

        /// <summary>
        /// Draws the supplier column on the left and returns the bottom y, in points, of its last
        /// line (the web address). Only the label and the logo follow absolutePointY; the address
        /// block starts at a fixed fraction of the page height.
        /// </summary>
        protected double AddSupplierSection(double absolutePointY)
        {
            PdfImage logo;
            // The logo is drawn only when the model's Logo is not null and the image could be
            // loaded.
            BasicPdfRenderer.TryGetImage(DataModel.SupplierModel.Logo, out logo);


            double absoluteSecondY = absolutePointY;

            PdfSet.FontRegular.Size = 8;
            var supplierString = PdfSet.GetLocalizedString("DodavatelPopisek"); // "DODAVATEL";
            var measureString = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(supplierString, PdfSet.FontRegular);

            PdfSet.StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            PdfSet.StringAppearance.Font = PdfSet.FontRegular;
            PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            PdfSet.StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;

            PdfSet.StringLayout.Height = measureString.Height;
            PdfSet.StringLayout.Width = measureString.Width;
            PdfSet.StringLayout.X = PdfSet.PdfPage.Width * RelativeBankAccountBoxHeight;
            PdfSet.StringLayout.Y = absoluteSecondY;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(supplierString, PdfSet.StringAppearance,
                PdfSet.StringLayout);

            // The scale makes the logo's longer side 0.18 of the page width and keeps the aspect
            // ratio. For example, a 400×200 image on a 600-wide page gets a scale of 108/400 =
            // 0.27 and is drawn at 108×54. The top offset uses the bold font size as an earlier
            // call left it, since that size is set to 10 only further down.
            if (DataModel.SupplierModel.Logo != null && logo != null)
            {
                //Size
                //nastavujem maximumu sirku tak aj vysku....
                //aby som zachoval kvoci pre vysku aj sirku.
                var logoScale = 0.18f * PdfSet.PdfPage.Width/Math.Max(logo.Width, logo.Height);
                //orezem obrazok, aj ked ho nevypasujem prinajmensom zachovam kvoci pre oba rozmery.
                PdfSet.PdfPage.Graphics.DrawImage(logo, PdfSet.PdfPage.Width * RelativeBankAccountBoxHeight, absoluteSecondY + PdfSet.FontBold.Size + 4, logo.Width*logoScale, logo.Height*logoScale);
            }

            PdfSet.FontBold.Size = 10;

            PdfSet.StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            PdfSet.StringAppearance.Font = PdfSet.FontBold;
            PdfSet.StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            // This Y is a fixed page fraction, independent of absolutePointY, and it becomes 0.048
            // of the page height when there is no logo.
            PdfSet.StringLayout.Y = PdfSet.PdfPage.Height * 0.04f;

            // When Street is blank the street number is dropped as well, and the street line is
            // not added further down.
            var street = string.IsNullOrWhiteSpace(DataModel.SupplierModel.Street)
                ? string.Empty
                : DataModel.SupplierModel.Street + " " + DataModel.SupplierModel.StreetNumber;

            // Without a logo, the address takes the logo's place at the left margin and is 0.52 −
            // 0.07 = 0.45 of the page width wide. With a logo, it moves right to 0.28 of the width
            // with a fixed width of 145, and the street is passed through ShortenText against that
            // width.
            if (DataModel.SupplierModel.Logo == null)
            {
                PdfSet.StringLayout.X = PdfSet.PdfPage.Width * RelativeBankAccountBoxHeight;

                PdfSet.StringLayout.Width = 0.52f*PdfSet.PdfPage.Width - PdfSet.StringLayout.X;
                PdfSet.StringLayout.Y = PdfSet.PdfPage.Height*0.048f;
            }
            else
            {
                PdfSet.StringLayout.X = PdfSet.PdfPage.Width * 0.28f;
                PdfSet.StringLayout.Width = 145;
                street = PdfSet.BasicPdfRenderer.ShortenText(street, PdfSet.StringLayout.Width, PdfSet.FontBold, out measureString);
            }

            // The layout height is 8 lines for Czech and 7 otherwise at the bold size of 10, so 80
            // or 70. That height also decides where the registration lines start below.
            var x = PdfSet.Language == LanguageTypeEnum.Czech ? 8 : 7;
            PdfSet.StringLayout.Height = x * PdfSet.FontBold.Size;

            StringBuilder builder = new StringBuilder();
            string companyName = DataModel.SupplierModel.CompanyName;

            // The company name is shortened to the layout width, but the blank check on the next
            // line tests the original, unshortened value.
            companyName = PdfSet.BasicPdfRenderer.ShortenText(companyName, PdfSet.StringLayout.Width,PdfSet.FontBold,out measureString);
            if (!string.IsNullOrWhiteSpace(DataModel.SupplierModel.CompanyName)) builder.AppendLine(companyName);
            if (!string.IsNullOrWhiteSpace(DataModel.SupplierModel.Street)) builder.AppendLine(street);
            var city = string.Empty;
            if (!string.IsNullOrWhiteSpace(DataModel.SupplierModel.ZIP))
            {
                city = DataModel.SupplierModel.ZIP + " ";
            }
            if (!string.IsNullOrWhiteSpace(DataModel.SupplierModel.City))
            {
                city += DataModel.SupplierModel.City;
            }
            // The city line is always appended, even when ZIP and City are both blank. With only a
            // ZIP, the line is the ZIP followed by a space.
            builder.AppendLine(city);

            var country = PdfStrings.HomeCountry;
            // CultureInfo has no == operator, so this compares references. GetCultureInfo returns
            // a cached instance, so the test matches only when PdfCultureInfo is that same
            // instance.
            if (PdfSet.PdfCultureInfo == CultureInfo.GetCultureInfo("en-GB"))
                country = PdfStrings.HomeCountryInEnglish;

            builder.AppendLine(country);
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(builder.ToString(),
                PdfSet.StringAppearance, PdfSet.StringLayout);

            PdfSet.FontRegular.Size = 9;
            PdfSet.StringAppearance.Font = PdfSet.FontRegular;
            PdfSet.StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            // Moves Y to the last line of the address layout. For example, with no logo, Czech and
            // an 800-tall page, Y is 38.4 + 80 − 10 = 108.4, and then 103.4 after the no-logo
            // shift below.
            PdfSet.StringLayout.Y += PdfSet.StringLayout.Height - (PdfSet.FontRegular.Size + 1);
            if (DataModel.SupplierModel.Logo == null) PdfSet.StringLayout.Y -= 5;
            PdfSet.StringLayout.Height = PdfSet.FontRegular.Size;

            string ico = string.Format(PdfSet.GetLocalizedString("DodavatelModrePopisek1"), DataModel.SupplierModel.IC);
            // add ico.
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(ico, PdfSet.StringAppearance, PdfSet.StringLayout);

            // An empty DIČ is skipped and takes no vertical space, so the lines below move up by
            // one 10-point step (size 9 plus 1).
            if (!string.IsNullOrEmpty(DataModel.SupplierModel.DIC))
            {
                PdfSet.StringLayout.Y += PdfSet.StringLayout.Height + 1;
                string dic = string.Format(PdfSet.GetLocalizedString("DodavatelModrePopisek2"), DataModel.SupplierModel.DIC);
                PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(dic, PdfSet.StringAppearance, PdfSet.StringLayout);

            }

            // Only Slovak output adds the ICDPH line, and it is formatted whether or not that
            // value is empty.
            if (PdfSet.Language == LanguageTypeEnum.Slovak)
            {
                PdfSet.StringLayout.Y += PdfSet.StringLayout.Height + 1;
                string icdph = string.Format(PdfSet.GetLocalizedString("DodavatelModrePopisek3"), DataModel.SupplierModel.ICDPH);
                PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(icdph, PdfSet.StringAppearance, PdfSet.StringLayout);
            }

            PdfSet.StringAppearance.Brush = PdfRendererConstants.BlackBrush;

            PdfSet.StringLayout.Height = PdfSet.FontRegular.Size;
            PdfSet.StringLayout.Y += PdfSet.StringLayout.Height + 1; // add +1.

            var phone = string.Format(PdfSet.GetLocalizedString("DodavatelTelefonPopisek"), DataModel.SupplierModel.Phone); // "Tel.:  "
            // add phone
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(phone, PdfSet.StringAppearance, PdfSet.StringLayout);


            PdfSet.StringLayout.Y += PdfSet.StringLayout.Height + 1;

            var mobilePhone =
                string.Format(PdfSet.GetLocalizedString("DodavatelMobilPopisek"), DataModel.SupplierModel.MobilePhone); //"Mob.:  "
            // add mobilePhone
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(mobilePhone, PdfSet.StringAppearance, PdfSet.StringLayout);

            PdfSet.StringLayout.Y += PdfSet.StringLayout.Height +1;

            var email = string.Format(PdfSet.GetLocalizedString("DodavatelEmailPopisek"), DataModel.SupplierModel.Email); // "email:  "
            measureString = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(email, PdfSet.FontRegular);
            double multipleHeight = PdfSet.StringLayout.Height + 1;
            // If the formatted email is at least as wide as the layout, the height becomes 9 + 9 +
            // 1 = 19 so the text can wrap onto a second line, and the web line moves down by 19
            // instead of 10.
            if (measureString.Width >= PdfSet.StringLayout.Width)
            {
                PdfSet.StringLayout.Height += PdfSet.StringLayout.Height + 1;
                multipleHeight = PdfSet.StringLayout.Height;
            }
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(email, PdfSet.StringAppearance, PdfSet.StringLayout);


            // The height is reset to one 9-point line, so the web line and the returned bottom
            // cover a single line.
            PdfSet.StringLayout.Height = PdfSet.FontRegular.Size;
            PdfSet.StringLayout.Y += multipleHeight;
            // add web

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.SupplierModel.Web,
                PdfSet.StringAppearance, PdfSet.StringLayout);

            //get end of StringLayout rectangle.
            return PdfSet.StringLayout.Y + PdfSet.StringLayout.Height;
        }

        /// <summary>
        /// Relativny y bod start block.
        /// </summary>
        /// <param name="relativePointY"></param>
        /// <returns></returns>
        protected double AddCustomerSection(double relativePointY)
        {

            // Every position in this method is a fraction of the page width or height, multiplied
            // out just before drawing. relativePointY is the frame top as a fraction of the page
            // height.
            var relativeTextOffsetX = 0.05f;
            var literalTitleWidth = 0.14f;
            var literalTextWidth = 0.18f;
            var relativeAddressWidth = 0.35f;



            float relativePositionX = 0.54f;
            double relativeStartY = relativePointY;
            var rectangleOffsetTop = 0.010f;
            PdfSet.FontRegular.Size = 8;

            double absolutePositionX = relativePositionX;
            double absolutePositionY = (relativeStartY + rectangleOffsetTop) -0;
            var odberatel = PdfSet.GetLocalizedString("OdberatelPopisek"); // "ODBERATEL:";
            var measureString = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(odberatel, PdfSet.FontRegular);

            PdfSet.StringAppearance.Brush = PdfRendererConstants.BlueBrush;
            PdfSet.StringAppearance.Font = PdfSet.FontRegular;
            // Only width, X and Y are set for the label. When called from PrintComponent, the
            // layout height of 9 and the left alignment carry over from the numbers or date
            // section.
            PdfSet.StringLayout.Width = measureString.Width;
            PdfSet.StringLayout.X = (absolutePositionX * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Y = (absolutePositionY * PdfSet.PdfPage.Height);

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(odberatel, PdfSet.StringAppearance, PdfSet.StringLayout);

            double ry = (relativeStartY) - 0;
            // 0.09 + 0.056 + 0.05 = 0.196 of the page height, the same sum CalculateHeight uses.
            // If the two differ, the reported height no longer matches the drawn frame.
            float odberatelAddressHeight = (0.09f + 0.056f) + relativeTextOffsetX;

            var pen = new PdfPen(PdfRendererConstants.BlackColor, 2);
            // The frame spans 0.52 to 0.95 of the page width. The bank frame on the left ends at
            // 0.52, so the two frames share that edge.
            PdfSet.PdfPage.Graphics.DrawRectangle(pen, 0.52f * PdfSet.PdfPage.Width, ry * PdfSet.PdfPage.Height,
                0.43f * PdfSet.PdfPage.Width,
                odberatelAddressHeight * PdfSet.PdfPage.Height);

            double x2 = (relativePositionX + 0.07f);
            double y2 = (relativeStartY + rectangleOffsetTop) - 0;
            PdfSet.FontRegular.Size = 9;
            PdfSet.StringAppearance.Font = PdfSet.FontRegular;
            PdfSet.StringAppearance.Brush = PdfRendererConstants.BlackBrush;
            PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            PdfSet.StringLayout.X = (x2 * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Y = (y2 * PdfSet.PdfPage.Height);
            // The titles sit at 0.61 of the width in a column 0.14 wide, and each row is 12 below
            // the last (height 9 plus 3).
            PdfSet.StringLayout.Width = literalTitleWidth * PdfSet.PdfPage.Width;
            PdfSet.StringLayout.Height = PdfSet.FontRegular.Size;

            var ico = PdfSet.GetLocalizedString("OdberatelIcPopisek"); //"IČ:";
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(ico, PdfSet.StringAppearance, PdfSet.StringLayout);

            PdfSet.StringLayout.Y += PdfSet.StringLayout.Height + 3;
            var dic = PdfSet.GetLocalizedString("OdberatelDicPopisek"); //"DIC:";
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(dic, PdfSet.StringAppearance, PdfSet.StringLayout);

            if (PdfSet.Language == LanguageTypeEnum.Slovak)
            {
                PdfSet.StringLayout.Y += PdfSet.StringLayout.Height + 3; // +3 spacing
                var icDph = PdfSet.GetLocalizedString("OdberatelIcDphPopisek"); //"IČ DPH :";

                PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(icDph, PdfSet.StringAppearance, PdfSet.StringLayout);
            }

            // The values are right-aligned in the next column, from 0.75 to 0.93 of the width. Y
            // restarts at the first title's row, so each value shares a row with its title.
            PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
            PdfSet.StringLayout.X += PdfSet.StringLayout.Width;
            PdfSet.StringLayout.Y = (y2 * PdfSet.PdfPage.Height);
            PdfSet.StringLayout.Width = literalTextWidth * PdfSet.PdfPage.Width;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.CustomerModel?.IC,
                PdfSet.StringAppearance, PdfSet.StringLayout);
            PdfSet.StringLayout.Y += PdfSet.StringLayout.Height + 3;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.CustomerModel?.DIC,
                PdfSet.StringAppearance, PdfSet.StringLayout);
            if (PdfSet.Language == LanguageTypeEnum.Slovak)
            {
                PdfSet.StringLayout.Y += PdfSet.StringLayout.Height +3 ;
                PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.CustomerModel?.ICDPH,
                    PdfSet.StringAppearance, PdfSet.StringLayout);
            }

            ////////// odberatel address. ///////////////
            var x3 = (relativePositionX) + 0.03f; // +3%
            var y3 = (relativeStartY+0.0500f) - 0;
            // Slovak output has a third title row, so the address starts 0.06 instead of 0.05 of
            // the page height below the frame top.
            if (PdfSet.Language == LanguageTypeEnum.Slovak)
            {
                y3 = (relativeStartY + 0.0600f) - 0;
            }
            
            PdfSet.FontBold.Size = 10;
            PdfSet.StringAppearance.Font = PdfSet.FontBold;
            PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            PdfSet.StringLayout.X = (x3 * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Y = (y3 * PdfSet.PdfPage.Height);
            PdfSet.StringLayout.Width = (relativeAddressWidth) * PdfSet.PdfPage.Width;
            // The address gets six bold 10-point lines, 60 in all, for the text GetAddress builds.
            PdfSet.StringLayout.Height = (6) * PdfSet.FontBold.Size;


            var company = DataModel.CustomerModel?.CompanyName;
            var division = DataModel.CustomerModel?.Division;
            var name = DataModel.CustomerModel?.Name;
            var street = DataModel.CustomerModel?.Street;
            var zip = DataModel.CustomerModel?.ZIP;
            var city = DataModel.CustomerModel?.City;
            var country = DataModel.CustomerModel?.Country;


            // For each field, the delivery value replaces the main value only when the delivery
            // value is non-empty. An empty delivery field keeps the main value.
            if (DataModel.CustomerModel != null && !DataModel.CustomerModel.ShowOnlyCustomerMainAddress &&
                DataModel.CustomerModel.IsSetableDeliveryAddress)
            {
                if (!string.IsNullOrEmpty(DataModel.CustomerModel.DeliveryCompanyName)) company = DataModel.CustomerModel.DeliveryCompanyName;
                if (!string.IsNullOrEmpty(DataModel.CustomerModel.DeliveryDivision)) division = DataModel.CustomerModel.DeliveryDivision;
                if (!string.IsNullOrEmpty(DataModel.CustomerModel.DeliveryName)) name = DataModel.CustomerModel.DeliveryName;
                if (!string.IsNullOrEmpty(DataModel.CustomerModel.DeliveryStreet)) street = DataModel.CustomerModel.DeliveryStreet;
                if (!string.IsNullOrEmpty(DataModel.CustomerModel.DeliveryZIP)) zip = DataModel.CustomerModel.DeliveryZIP;
                if (!string.IsNullOrEmpty(DataModel.CustomerModel.DeliveryCity)) city = DataModel.CustomerModel.DeliveryCity;
                if (!string.IsNullOrEmpty(DataModel.CustomerModel.DeliveryCountry)) country = DataModel.CustomerModel.DeliveryCountry;
            }

            var address = PdfSet.BasicPdfRenderer.GetAddress(company, division, name, street, zip, city, country);
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(address, PdfSet.StringAppearance,
                PdfSet.StringLayout);

            // The phone row sits 62 below the address top (six bold lines plus 2). It has a
            // literal, non-localized label, with the numbers 25 to its right. When both numbers
            // are present, the mobile number goes one bold line (10) below the phone number.
            if (!string.IsNullOrWhiteSpace(DataModel.CustomerModel?.Phone) || !string.IsNullOrWhiteSpace(DataModel.CustomerModel?.MobilePhone))
            {

               PdfSet.StringLayout.Y = PdfSet.StringLayout.Y + 6 * PdfSet.FontBold.Size + 2;
                PdfSet.StringAppearance.Font = PdfSet.FontRegular;
                PdfSet.StringLayout.Height = 2 * PdfSet.FontRegular.Size;

                PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace("Tel.:", PdfSet.StringAppearance,
                    PdfSet.StringLayout);

                PdfSet.StringLayout.X = PdfSet.StringLayout.X + 25;

                if (!string.IsNullOrWhiteSpace(DataModel.CustomerModel?.Phone))
                {
                    PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.CustomerModel?.Phone,
                        PdfSet.StringAppearance,
                        PdfSet.StringLayout);

                    PdfSet.StringLayout.Y = PdfSet.StringLayout.Y + 1 * PdfSet.FontBold.Size;
                }

                if (!string.IsNullOrWhiteSpace(DataModel.CustomerModel?.MobilePhone))
                {
                    PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.CustomerModel?.MobilePhone,
                        PdfSet.StringAppearance,
                        PdfSet.StringLayout);
                }

            }

            //vrati vysku...
            return (ry+odberatelAddressHeight) * PdfSet.PdfPage.Height;
        }

        /// <summary>
        /// Relative
        /// </summary>
        /// <param name="relativePositionY"></param>
        /// <returns></returns>
        protected double AddBankAccount(double relativePositionY)
        {
            // The frame's left edge is at 0.05 of the page width and it is 0.47 wide, so it ends
            // where the customer frame begins at 0.52.
            const double absolutePositionX = 0.05f;
            // relativePositionY is the frame top as a fraction of the page height.
            double x = relativePositionY;

            // Top left
            var pen = new PdfPen(new PdfRgbColor(0, 0, 0), 2);
            double y1 = (x);
            PdfSet.PdfPage.Graphics.DrawRectangle(pen, absolutePositionX * PdfSet.PdfPage.Width, y1 * PdfSet.PdfPage.Height,
                0.470f * PdfSet.PdfPage.Width, RelativeBankAccountBoxHeight * PdfSet.PdfPage.Height);

            double y2 = (x) + 0.005f;
            PdfSet.FontRegular.Size = 8;

            // No brush is set in this method, so the text uses the brush the previous section
            // left. When called from PrintComponent, that is the black set in AddCustomerSection.
            PdfSet.StringAppearance.Font = PdfSet.FontRegular;
            PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            PdfSet.StringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
            PdfSet.StringLayout.X = RelativeBankAccountBoxHeight * PdfSet.PdfPage.Width;
            PdfSet.StringLayout.Y = y2 * PdfSet.PdfPage.Height;
            // Each label's layout width is its own measured width. The rows are 13 apart and start
            // 0.005 of the page height below the frame top.
            PdfSet.StringLayout.Width = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("BankaPopisek"),
                PdfSet.FontRegular).Width;
            PdfSet.StringLayout.Height = 10;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("BankaPopisek"),
                PdfSet.StringAppearance, PdfSet.StringLayout);

            PdfSet.StringLayout.Width = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("SwiftPopisek"), PdfSet.FontRegular)
                .Width;
            PdfSet.StringLayout.Y += 13;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("SwiftPopisek"),
                PdfSet.StringAppearance, PdfSet.StringLayout);

            PdfSet.StringLayout.Width = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("IbanPopisek"), PdfSet.FontRegular)
                .Width;
            PdfSet.StringLayout.Y += 13;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("IbanPopisek"),
                PdfSet.StringAppearance, PdfSet.StringLayout);

            PdfSet.StringLayout.Width = PdfSet.BasicPdfRenderer
                .MeasureStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("CisloUctuPopisek"), PdfSet.FontRegular)
                .Width;
            PdfSet.StringLayout.Y += 13;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("CisloUctuPopisek")
                , PdfSet.StringAppearance, PdfSet.StringLayout);

            // The bank code label shares the account-number row, since Y is not advanced, and
            // moves right to 0.35 of the width.
            PdfSet.StringLayout.Width = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("KodBankyPopisek"),
                PdfSet.FontRegular).Width;
            PdfSet.StringLayout.X = 0.350f * PdfSet.PdfPage.Width;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(PdfSet.GetLocalizedString("KodBankyPopisek"),
                PdfSet.StringAppearance, PdfSet.StringLayout);

            // The values restart at the first row in a 10-point font from 0.155 of the width. Four
            // rows 13 apart end 49 below the start: on an 800-tall page that is 4 + 49 = 53,
            // inside the 56-tall frame.
            PdfSet.FontRegular.Size = 10;
            PdfSet.StringAppearance.Font = PdfSet.FontRegular;
            PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            PdfSet.StringLayout.X = (0.155f * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Y = (y2 * PdfSet.PdfPage.Height);
            PdfSet.StringLayout.Width = (0.315f * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Height = PdfSet.FontRegular.Size;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.BankAccountModel?.BankName,
                PdfSet.StringAppearance,
                PdfSet.StringLayout);

            PdfSet.StringLayout.Y += 13;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.BankAccountModel?.SWIFT,
                PdfSet.StringAppearance,
                PdfSet.StringLayout);

            PdfSet.StringLayout.Y += 13;

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.BankAccountModel?.IBAN,
                PdfSet.StringAppearance,
                PdfSet.StringLayout);

            var accountNoFormatted = DataModel.BankAccountModel?.AccountNo;
            PdfSet.StringLayout.Y += 13;
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(accountNoFormatted, PdfSet.StringAppearance,
                PdfSet.StringLayout);

            // The bank code value stays on the account-number row and keeps the layout width of
            // 0.315, starting at 0.42 of the width.
            PdfSet.StringLayout.X = (0.420f * PdfSet.PdfPage.Width);
            var measureString = PdfSet.BasicPdfRenderer.MeasureStringIfNotNullOrWhiteSpace(DataModel.BankAccountModel?.BankCode,
                PdfSet.FontRegular);
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(DataModel.BankAccountModel?.BankCode,
                PdfSet.StringAppearance,
                PdfSet.StringLayout);

            // Returns the frame bottom in points, which PrintComponent returns as its own result.
            return (x + RelativeBankAccountBoxHeight) * PdfSet.PdfPage.Height;
        }

        /// <summary>
        /// The bank frame height in points. PrintComponent subtracts it so the frame's bottom meets
        /// the customer frame's bottom.
        /// </summary>
        private double GetBankAccountHeight()
        {
            return (RelativeBankAccountBoxHeight) * PdfSet.PdfPage.Height;
        }

        /// <summary>
        /// method return block vertical point - bottom. 
        /// </summary>
        /// <param name="relativeStartY"></param>
        /// <returns></returns>
        protected double AddDocumentNumbersSection(double relativeStartY)
        {
            // This section and AddDateOfCreatedReportSection test the same flag in opposite ways.
            // The one that is skipped returns 0, so PrintComponent's sum includes only the one
            // that draws.
            if (!DataModel.ShowDocumentNumbersSection)
                return 0;

            double x = relativeStartY;

            PdfSet.FontRegular.Size = 9;
            PdfSet.StringAppearance.Font = PdfSet.FontRegular;
            PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            PdfSet.StringLayout.X = (0.540f * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Y = (x*PdfSet.PdfPage.Height);
            PdfSet.StringLayout.Width = (0.390f * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Height = PdfSet.FontRegular.Size;

            // The variable-symbol layout runs from 0.54 to 0.93 of the width, and the constant
            // symbol is drawn on the same row starting at 0.79.
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(
                string.Format(PdfSet.GetLocalizedString("VarSymbolPopisek"), DataModel.SymVar), PdfSet.StringAppearance,
                PdfSet.StringLayout);


            PdfSet.StringLayout.X = (0.790f * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Width = (0.140f * PdfSet.PdfPage.Width);

            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(
                string.Format(PdfSet.GetLocalizedString("KonstSymbolPopisek"), DataModel.SymConst),
                PdfSet.StringAppearance, PdfSet.StringLayout);
            // Draws a vertical divider at 0.52 of the width, from 0.033 of the page height down to
            // 2 × start + 1.3, because StringLayout.Y equals x × height. That end is the y
            // PrintComponent passes on as the customer frame top, so the divider meets the frame.
            PdfSet.PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, 0.52f * PdfSet.PdfPage.Width,
                0.033f * PdfSet.PdfPage.Height, 0.52f * PdfSet.PdfPage.Width,
                (x) * PdfSet.PdfPage.Height + PdfSet.StringLayout.Y + 1.3);

            // Returns start + 1.3 in points, not just 1.3, and PrintComponent adds this to the
            // start.
            return (PdfSet.StringLayout.Y + 1.3);
        }

        protected double AddDateOfCreatedReportSection(double relativeStartY)
        {
            // Runs only when the numbers section is hidden.
            if (DataModel.ShowDocumentNumbersSection)
                return 0;

            double startY = relativeStartY;

            PdfSet.FontRegular.Size = 9;
            PdfSet.StringAppearance.Font = PdfSet.FontRegular;
            PdfSet.StringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
            PdfSet.StringLayout.X = (0.540f * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Y = (startY * PdfSet.PdfPage.Height);
            PdfSet.StringLayout.Width = (0.390f * PdfSet.PdfPage.Width);
            PdfSet.StringLayout.Height = PdfSet.FontRegular.Size;

            // Prints today's date from the local clock, not a model value. The custom format uses
            // literal dots, so the date text does not vary with culture.
            PdfSet.PdfPage.Graphics.DrawStringIfNotNullOrWhiteSpace(
                string.Format(PdfSet.GetLocalizedString("DemadnForPaymentCreatedDateTitle"), DateTime.Now.ToString("dd.MM.yyyy")), PdfSet.StringAppearance,
                PdfSet.StringLayout);

            // Uses the same divider and return value as the numbers section, so the customer frame
            // is placed the same way whichever section runs.
            PdfSet.PdfPage.Graphics.DrawLine(PdfRendererConstants.LightBlackLine, 0.52f * PdfSet.PdfPage.Width,
                0.033f * PdfSet.PdfPage.Height, 0.52f * PdfSet.PdfPage.Width,
                (startY) * PdfSet.PdfPage.Height + PdfSet.StringLayout.Y + 1.3);

            return (PdfSet.StringLayout.Y + 1.3);
        }
    }
}
