/*
 * Base for document-type reports whose body is a single customer and supplier block that also
 * carries document numbers and the constant and variable symbols. InitDocument creates a QR code
 * manager from the report's QrCode data before the base initialisation runs.
 */
using Velsara.Pdf.Components.CustomerAndSupplier;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Interfaces;
using Velsara.Pdf.Model;
using Velsara.Pdf.QrCode;
using System.Collections.Generic;

namespace Velsara.Pdf.PDF
{
    public abstract class PdfDocumentBase<TReportData> : PdfReportBase<TReportData>
       where TReportData : DocumentReportBase
    {
        protected IPdfQrCodeManager PdfQrCodeManager;

        public PdfDocumentBase(
            TReportData reportData,
            Dictionary<string, object> context,
            LanguageTypeEnum language)
            : base(reportData, context, language)
        {
        }

        protected override void InitDocument()
        {
            // A new manager is created on every InitDocument call and is available to derived
            // report classes through the protected field.
            PdfQrCodeManager = new PdfQrCodeManager();
            PdfQrCodeManager.InitializeData(null, ReportData.QrCode, false);
            base.InitDocument();
        }

        protected override double GenerateBody(double usedHeight)
        {
            // The body is only the customer and supplier block, and the component's print result
            // is returned as the used height.
            return AddCustomerAndSupplierComponent(usedHeight);
        }

        #region - METODY -
        private double AddCustomerAndSupplierComponent(double usedHeightOfPage)
        {

            var customerAndSupplierModel = new CustomerAndSupplierModel()
            {
                SupplierModel = ReportData.SupplierModel,
                CustomerModel = ReportData.CustomerModel,
                BankAccountModel = ReportData.BankAccountModel,
                SymConst = ReportData.SymConst,
                SymVar = ReportData.SymVar,
                ShowDocumentNumbersSection = true
            };

            var customerAndSupplierComponent = new CustomerAndSupplierComponent();
            // Uses the same 5% left offset as the demand-for-payments report.
            customerAndSupplierComponent.Init(this, 5 * 0.01 * PdfPage.Width, usedHeightOfPage, customerAndSupplierModel);

            return customerAndSupplierComponent.PrintComponent();
        }
        #endregion
    }
}
