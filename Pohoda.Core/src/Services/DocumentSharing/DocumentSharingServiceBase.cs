/*
 * Base class for sharing a document's PDF through the file-sharing service. Initialize loads the
 * document's items when they are missing and looks up its bank account, storing both on the
 * instance, so it must run before any report is generated. ShareDefaultDocumentReport generates
 * the default PDF, optionally writes a QR code image and an ISDOC file, builds a FileShareInfo
 * from all of it and hands that to IFileSharingService. Subclasses can change the ISDOC file and
 * the extra email text, and can control through CanGenerateQrCodeWithDocument whether a QR code is
 * attached.
 */
using Pohoda.Core.Interfaces.Print.Pdf;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Print.Pdf.GeneratorServices;
using Pohoda.Core.Print.Pdf.ReportInfos;
using Pohoda.Core.Services.Files;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Util;
using Velsara.Common.Util;
using Velsara.Common.Extensions;
using Velsara.Pdf.PDF;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Pohoda.Core.Services.DocumentSharing;

[IocRegisterIncludingInterfacesAsMultiInstance]
public abstract class DocumentSharingServiceBase<TDocument, TDocumentItem> : IDocumentSharingService<TDocument>
    where TDocument : Document<TDocumentItem>, new()
    where TDocumentItem : DocumentItem, new()
{
    protected TDocument Document { get; set; }
    protected BankAccount? BankAccount { get; set; }

    /// <summary>
    /// Stays false unless a subclass sets it; DocumentWithLiquidationsSharingServiceBase sets it
    /// during initialization. GenerateQrCode checks it before writing any image.
    /// </summary>
    protected bool CanGenerateQrCodeWithDocument { get; set; }
    
    protected IFileSharingService FileSharingService => Mvx.IoCProvider.Resolve<IFileSharingService>();

    public async Task Initialize(TDocument document)
    {
        await InitializeDocumentAndAdditionalInfo(document);
    }

    public Task<CommonOperationResult> ShareDefaultDocumentReport(FileShareTypeEnum shareType,
        CultureInfo? cultureInfo = null)
    {
        // The whole generate-and-share sequence runs inside
        // ExecutionUtils.DoWithExceptionsCatched, and the CommonOperationResult from that call is
        // returned to the caller.
        return ExecutionUtils.DoWithExceptionsCatched(async () =>
        {
            var report = await GenerateDefaultPdfReport(cultureInfo);
            // A report whose Result is not OK stops here and nothing is shared; a null Result
            // counts as OK.
            if (CheckOperationResult(report))
            {
                var documentShareInfo = DocumentShareInfo.Create(shareType, report);
                // This is null unless the report's generator is a PdfInvoice and
                // CanGenerateQrCodeWithDocument is true.
                documentShareInfo.QrCodeImageFile = GenerateQrCode(documentShareInfo.PdfReport);
                await AddIsDocFileIfAllowed(documentShareInfo, Document);
                await ShareDocumentReport(documentShareInfo);
            }
        });
    }

    private async Task AddIsDocFileIfAllowed(DocumentShareInfo<TDocument> documentShareInfo, TDocument document)
    {
        // The ISDOC file is added only under the Czech locale. The base GenerateIsDocDocument
        // returns null, so IsdocFile stays null unless a subclass overrides it.
        if (ApplicationLocale.IsCzech)
        {
            documentShareInfo.IsdocFile = await GenerateIsDocDocument(document);
        }
    }

    protected virtual async Task InitializeDocumentAndAdditionalInfo(TDocument document)
    {
        // Keeps the returned instance, which may be a freshly loaded copy rather than the
        // argument.
        Document = await EnsureDocumentDataLoaded(document);
        InitializeBankAccount(Document);
    }

    protected void InitializeBankAccount(TDocument document)
    {
        // A document without bank account support, or with an empty guid, leaves BankAccount as it
        // was; it is not cleared.
        if (document is not IBankAccountSupport bankAccountSupport)
        {
            return;
        }

        if (bankAccountSupport.BankAccountGuid.IsNullOrEmpty())
        {
            return;
        }

        BankAccount = Mvx.IoCProvider.Resolve<BankAccountService>().GetEntity(bankAccountSupport.BankAccountGuid.Value);
    }

    protected async Task<TDocument> EnsureDocumentDataLoaded(TDocument document)
    {
        // Null Items means the document arrived without its lines, so it is reloaded by Guid. A
        // non-null list, even an empty one, is returned unchanged.
        if (document.Items == null)
        {
            document = await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().GetDocumentWithItemsAsync(document.Guid);
        }

        return document;
    }

    protected virtual Task<FileDetailInfo?> GenerateIsDocDocument(TDocument document)
    {
        return Task.FromResult<FileDetailInfo?>(null);
    }

    protected async Task ShareDocumentReport(DocumentShareInfo<TDocument> documentShareInfo)
    {
        var fileShareInfo = await CreateFileShareInfo(documentShareInfo);
        await FileSharingService.ShareFile(fileShareInfo);
    }

    private async Task<DefaultDocumentPdfReport<TDocument>> GenerateDefaultPdfReport(CultureInfo? cultureInfo = null)
    {
        var report = new DefaultDocumentPdfReport<TDocument>
        {
            Data = Document,
            PdfPrintingCultureInfo = cultureInfo
        };
        // The report is returned after the generator has run on it, and callers then read its
        // Result and GeneratedPdfPath.
        await Mvx.IoCProvider.Resolve<IPdfReportGeneratorService<DefaultDocumentPdfReport<TDocument>>>().GeneratePdfReport(report);
        return report;
    }

    private Task<FileShareInfo> CreateFileShareInfo(DocumentShareInfo<TDocument> documentShareInfo)
    {
        // The PDF is always the first entry, and the content type assignment below relies on that
        // through index 0.
        var share = new FileShareInfo
        {
            FileDetailInfoList = new List<FileDetailInfo>
            {
                new FileDetailInfo
                {
                    FilePath = documentShareInfo.PdfReport.GeneratedPdfPath
                }
            },
            FileShareType = documentShareInfo.FileShareType
        };
        // View shares only the PDF path, with no title, recipients, email text or extra
        // attachments.
        if (documentShareInfo.FileShareType == FileShareTypeEnum.View)
        {
            return Task.FromResult<FileShareInfo>(share);
        }

        var company = App.Session.Company;

        share.FileTitle = documentShareInfo.PdfReport.ReportTitle;
        share.FileDetailInfoList[0].FileContentType = "application/pdf";
        share.EmailSubject = documentShareInfo.PdfReport.ReportTitle;
        // Recipients combine Email and DeliveryEmail, each split on semicolons. For example, two
        // addresses in Email and one in DeliveryEmail give three recipients. The two lists are
        // appended without removing repeats.
        share.RecipientEmailList = new List<string>();
        if (documentShareInfo.PdfReport.Data.Email != null)
        {
            share.RecipientEmailList.AddRange(
                documentShareInfo.PdfReport.Data.Email.SplitEmailsSeparatedWithSemicolon());
        }

        if (documentShareInfo.PdfReport.Data.DeliveryEmail != null)
        {
            share.RecipientEmailList.AddRange(
                documentShareInfo.PdfReport.Data.DeliveryEmail.SplitEmailsSeparatedWithSemicolon());
        }

        share.CopyRecipientEmail = company.MailingCC;
        share.HiddenCopyRecipientEmail = company.MailingBCC;

        // This is null when the company has no mailing text.
        share.EmailText = PrepareEmailText(company);

        // Extra attachments follow the PDF in a fixed order: the ISDOC file first, then the QR
        // code image.
        if (documentShareInfo.IsdocFile != null)
        {
            share.FileDetailInfoList.Add(documentShareInfo.IsdocFile);
        }

        if (documentShareInfo.QrCodeImageFile != null)
        {
            share.FileDetailInfoList.Add(documentShareInfo.QrCodeImageFile);
        }

        return Task.FromResult<FileShareInfo>(share);
    }

    private FileDetailInfo? GenerateQrCode(IDocumentPdfReport<TDocument> report)
    {
        if (report.PdfGenerator is not PdfInvoice pdfInvoice)
        {
            return null;
        }

        if (CanGenerateQrCodeWithDocument == false)
        {
            return null;
        }

        // The image is written to the document share directory and named after the PDF file.
        var directory = Mvx.IoCProvider.Resolve<IFileService>().GetDocumentShareDirPath();
        // For example, "inv01.pdf" gives "inv01_qrkod.png".
        var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(report.GeneratedPdfPath);
        var filePath = Path.Combine(directory, fileNameWithoutExtension + "_qrkod.png");
        // Any existing file at that path is overwritten; the bytes come from the invoice
        // generator's additional data.
        File.WriteAllBytes(filePath, report.PdfGenerator.PdfAdditionalData.QrCodePng);
        return new FileDetailInfo
        {
            FilePath = filePath,
            FileContentType = "image/png"
        };
    }

    private string? PrepareEmailText(Company company)
    {
        if (company.MailingText.IsNullOrEmpty())
        {
            return null;
        }

        // For example, the mailing text "Hello" gives "Hello", a blank line, the signature, a line
        // break, and then whatever GetAdditionalEmailText returns, which is empty in this base
        // class.
        return company.MailingText + Environment.NewLine + Environment.NewLine + GetEmailSignature(company) +
               Environment.NewLine +
               GetAdditionalEmailText(Environment.NewLine);
    }

    /// <summary>
    /// Override point for text appended after the signature; the newline string to use is passed
    /// in.
    /// </summary>
    protected virtual string GetAdditionalEmailText(string environmentNewLine)
    {
        return string.Empty;
    }

    private bool CheckOperationResult(DefaultDocumentPdfReport<TDocument> defaultDocumentPdfReport)
    {
        return defaultDocumentPdfReport.Result?.IsOk ?? true;
    }

    private string GetEmailSignature(Company company)
    {
        var emailSignatureService = Mvx.IoCProvider.Resolve<EmailSignatureService>();
        return emailSignatureService.GetEmailSignature(company);
    }
}
