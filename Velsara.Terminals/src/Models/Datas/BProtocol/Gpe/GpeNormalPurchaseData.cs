/*
 * Purchase request that adds an invoice number field after the common purchase fields. Its value
 * is a variable symbol built from the document number.
 */
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.VariableSymbol;

namespace Velsara.Terminals.Models.Datas.BProtocol.Gpe
{
	internal class GpeNormalPurchaseData : NormalPurchaseDataBase
	{
		internal InvoiceNumber1Field InvoiceNumber1Field { get; private set; }

		public override void Initialize(IPurchaseTerminalData purchaseTerminalData)
		{
			// The base fields are added first, so field S is serialized after the type, amount,
			// currency and any customer-data field.
			base.Initialize(purchaseTerminalData);
			SetInvoiceNumber1Field(purchaseTerminalData);
		}

		private void SetInvoiceNumber1Field(IPurchaseTerminalData purchaseTerminalData)
		{
			GpeVariableSymbolService gpeVariableSymbolService = new GpeVariableSymbolService();
			var variableSymbolServiceData = new VariableSymbolFromDocumentNumberData
			{
				DocumentNumber = purchaseTerminalData.DocumentNumber
			};
			// GpeVariableSymbolService derives the identifier from DocumentNumber alone, and the
			// field stores it exactly as returned.
			string transactionUniqueIdentifier = gpeVariableSymbolService.CreateVariableSymbol(variableSymbolServiceData);

			InvoiceNumber1Field = new InvoiceNumber1Field();
			InvoiceNumber1Field.SetRequestValue(transactionUniqueIdentifier);
			DataFields.Add(InvoiceNumber1Field);
		}
	}
}
