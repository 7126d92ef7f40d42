/*
 * Standard font faces: a Latin group numbered implicitly from 0, and Japanese, Korean, Traditional
 * and Simplified Chinese groups numbered from 100, where each Asian face comes in regular, bold,
 * italic and bold-italic forms.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum PdfStandardFontFace
    {
        #region Latin standard font types
        /// <summary>
        /// Helvetica is 0 and ZapfDingbats is 13, so the values 14 to 99 are unused.
        /// </summary>
        Helvetica,
        HelveticaBold,
        HelveticaItalic,
        HelveticaBoldItalic,
        TimesRoman,
        TimesRomanBold,
        TimesRomanItalic,
        TimesRomanBoldItalic,
        Courier,
        CourierBold,
        CourierItalic,
        CourierBoldItalic,
        Symbol,
        ZapfDingbats,
        #endregion

        #region Asian standard font types
        //Japanese fonts
        HeiseiKakuGothicW5 = 100,
        /// <summary>
        /// Members count on from HeiseiKakuGothicW5 = 100 in declaration order, so this one is 101,
        /// and inserting a member shifts every later value.
        /// </summary>
        HeiseiKakuGothicW5Bold, 
        HeiseiKakuGothicW5Italic, 
        HeiseiKakuGothicW5BoldItalic, 
        HeiseiMinchoW3, 
        HeiseiMinchoW3Bold, 
        HeiseiMinchoW3Italic, 
        HeiseiMinchoW3BoldItalic, 
        KozMinProVIRegular, 
        KozMinProVIRegularBold, 
        KozMinProVIRegularItalic, 
        KozMinProVIRegularBoldItalic,

        //Korean fonts
        HanyangSystemsGothicMedium, 
        HanyangSystemsGothicMediumBold, 
        HanyangSystemsGothicMediumItalic, 
        HanyangSystemsGothicMediumBoldItalic, 
        HanyangSystemsShinMyeongJoMedium, 
        HanyangSystemsShinMyeongJoMediumBold, 
        HanyangSystemsShinMyeongJoMediumItalic, 
        HanyangSystemsShinMyeongJoMediumBoldItalic, 

        //Traditional Chinese
        MonotypeHeiMedium, 
        MonotypeHeiMediumBold, 
        MonotypeHeiMediumItalic, 
        MonotypeHeiMediumBoldItalic, 
        MonotypeSungLight, 
        MonotypeSungLightBold, 
        MonotypeSungLightItalic, 
        MonotypeSungLightBoldItalic, 

        //Simplified Chinese
        SinoTypeSongLight, 
        SinoTypeSongLightBold,
        SinoTypeSongLightItalic,
        /// <summary>
        /// Last member, 131; SinoTypeSongLight is 128.
        /// </summary>
        SinoTypeSongLightBoldItalic
        #endregion
    };
}
