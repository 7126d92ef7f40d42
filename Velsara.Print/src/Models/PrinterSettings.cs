/*
 * User-editable printer options, annotated with System.ComponentModel attributes that give each
 * property a display name, category and description for a property grid. BasePrinter's constructor
 * copies every option except SelectedPrinterType into the printer.
 */
using System.ComponentModel;


namespace Velsara.Print.Models
{
      public class PrinterSettings
      {
            /// <summary>
            /// Browsable(false) hides this value from the grid; BasePrinter does not read it.
            /// </summary>
            [Browsable(false)]
            public int SelectedPrinterType { get; set; }

            [DisplayName(@"Tisk bez diakritiky")]
            [Category(@"Popis")]
            [Description(@"Zapnutí tisku bez diakritiky na vytištěných dokladech.")]
            public bool IsPrintedWithoutDiacritic { get; set; }

            /// <summary>
            /// Row width in characters; BasePrinter uses it for wrapping, centering, padding and
            /// separator lines, and wrapping needs it to be positive.
            /// </summary>
            [DisplayName(@"Počet znaků na řádce")]
            [Category(@"Nastavení tiskárny")]
            [Description(@"Specifikujte požadovaný počet znaků per jeden řádek.")]
            public int NumberOfCharsPrintedOnRow { get; set; }

            [DisplayName(@"Počet nových řádků")]
            [Category(@"Nastavení tiskárny")]
            [Description(@"Specifikujte počet nových řádků, které proběhnou po vytištění celého dokladu.")]
            public int NumberOfAppendedLines { get; set; }

            [DisplayName(@"Uříznutí papíru")]
            [Category(@"Nastavení tiskárny")]
            [Description("Zvolte zda je požadováno právě teď uříznutí papíru nebo se,po vytištění dokumentu, otevře zásuvka pro peníze.")]
            public bool IsPaperCut { get; set; }

            [DisplayName(@"Otevření zásuvky")]
            [Category(@"Nastavení tiskárny")]
            [Description(@"Zvolte zda je požadováno otevření zásuvky pro peníze po každém vytisku.")]
            public bool IsCashDrawerOpened { get; set; }

            [DisplayName(@"Speciální znaky pro zásuvku naplné:")]
            [Category(@"Nastavení tiskárny")]
            [Description(@"Zvolte, zda jsou požadovány speciální znaky pro otevření zásuvky jiné od výchozích.")]
            public bool IsSpecialCharsForOpenCashDrawerAllowed { get; set; }

            /// <summary>
            /// BasePrinter parses this as hexadecimal byte values separated by hyphens, e.g.
            /// "0A-FF" gives 10 and 255. It is used only while
            /// IsSpecialCharsForOpenCashDrawerAllowed is set.
            /// </summary>
            [DisplayName(@"Speciální znaky pro zásuvku:")]
            [Category(@"Nastavení tiskárny")]
            [Description(@"Specifikujte požadované speciální znaky pro otevření zásuvky.")]
            public string SpecialCharsForOpenCashDrawer { get; set; }
      }
}
