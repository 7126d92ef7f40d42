/*
 * Saves a one-page document encrypted with RC4 or AES at several key sizes, then checks that it
 * opens with its passwords both in PdfPig and in the library. Each theory case sets a user and an
 * owner password on the handler before calling Save.
 */
using System;
using System.IO;
using Mivoza.Pdf;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Graphics;
using Xunit;
using PigDocument = UglyToad.PdfPig.PdfDocument;
using PigOptions = UglyToad.PdfPig.ParsingOptions;

namespace Enterprise.Tests.MivozaPdf
{
    public class PdfSecurityHandlerTests
    {
        [Theory]
        [InlineData(false, 40)]
        [InlineData(false, 128)]
        [InlineData(true, 128)]
        [InlineData(true, 256)]
        public void EncryptedDocumentOpensWithItsPasswordInAReaderAndWhenLoadedBack(bool aes, int keySize)
        {
            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add().Graphics.DrawString("Secret text", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(PdfRgbColor.Black), 50, 50);
            // The cast gives the conditional expression a common type, because the two handler
            // classes differ.
            PdfStandardSecurityHandler handler = aes ? (PdfStandardSecurityHandler)new PdfAesSecurityHandler() : new PdfRc4SecurityHandler();
            handler.UserPassword = "user";
            handler.OwnerPassword = "owner";
            handler.KeySize = keySize;
            MemoryStream output = new MemoryStream();
            document.Save(output, handler);
            byte[] pdf = output.ToArray();

            // The text is not readable in the file itself.
            Assert.DoesNotContain("Secret text", System.Text.Encoding.Latin1.GetString(pdf));
            // PdfPig opens the file with the user password and must find the text decrypted.
            using (PigDocument reader = PigDocument.Open(pdf, new PigOptions { Password = "user" }))
            {
                Assert.Contains("Secret text", reader.GetPage(1).Text);
            }

            // Loading back uses the owner password, and a wrong password must make the constructor
            // throw.
            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(pdf), "owner");
            Assert.Single(loaded.Pages);
            Assert.ThrowsAny<Exception>(() => new PdfFixedDocument(new MemoryStream(pdf), "wrong"));
        }
    }
}
