namespace Pohoda.Core.ViewModels.Documents
{
   using System.Linq;
   using MvvmCross;
   using Pohoda.Core.EntityService.Services.GeneralLists;
   using static Pohoda.Core.ViewModels.Messaging.AppMessages;
   using Pohoda.Core.DataFactory;
   using Pohoda.Core.DataModels;
   using Pohoda.Core.DataModels.Enums;
   using Pohoda.Core.ViewModels.Messaging;
   using Velsara.Common.Extensions;

   /// <summary>
   /// View model zobrazující ceny dle hodnot v přidružených sazbách DPH.
   /// </summary>
   /// <typeparam name="TDocument">Type of Document, this ViewModel will represent</typeparam>
   /// <typeparam name="TDocumentItem">Type of DocumentItem, this ViewModel will represent</typeparam>
   /// <typeparam name="TDocumentViewModel">Type of DocumentEditViewModel, this ViewModel will be plugged into</typeparam>
   /// <typeparam name="TNumericalSeries">Type of NumericalSeries of the Document</typeparam>
   /// <typeparam name="TDocumentFactory">Type of DocumentFactory for Document</typeparam>
   /// <typeparam name="TDocumentItemViewModel">Type of DocumentItemViewModel for document</typeparam>
   public abstract class DocumentVatChildViewModelBase<
      TDocument,
      TDocumentItem,
      TDocumentViewModel,
      TNumericalSeries,
      TDocumentFactory,
      TDocumentItemViewModel> :
      ChildViewModelBase<TDocumentViewModel>
      where TDocument : Document<TDocumentItem>, new()
      where TDocumentItem : DocumentItem, new()
      where TDocumentViewModel : DocumentViewModelBase<
         TDocument,
         TDocumentItem,
         TDocumentViewModel,
         TNumericalSeries,
         TDocumentFactory,
         TDocumentItemViewModel>
      where TNumericalSeries : NumericalSeriesBase, new()
      where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
      where TDocumentItemViewModel : DocumentItemViewModelBase<
         TDocument,
         TDocumentItem,
         TDocumentFactory>
   {
      #region Properties

      /// <summary>
      /// Gets price high with vat.
      /// </summary>
      public decimal PriceHighWithVat => Parent.Data.PriceHigh + Parent.Data.PriceHighVAT;

      /// <summary>
      /// Gets price low with vat.
      /// </summary>
      public decimal PriceLowWithVat => Parent.Data.PriceLow + Parent.Data.PriceLowVAT;

      /// <summary>
      /// Gets price third with vat.
      /// </summary>
      public decimal PriceThirdWithVat => Parent.Data.PriceThird + Parent.Data.PriceThirdVAT;

      /// <summary>
      /// Gets basic vat rate.
      /// </summary>
      public string BasicVatRate => App.Session.VatRateItems.FirstOrDefault(i => i.VatSort == (int) VatSortType.BaseVatRate)?.Value;

      /// <summary>
      /// Gets first reduced vat rate
      /// </summary>
      public string FirstReducedVatRate => App.Session.VatRateItems.FirstOrDefault(i => i.VatSort == (int) VatSortType.CutVatRate)?.Value;

      /// <summary>
      /// Gets second reduced vat rate.
      /// </summary>
      public string SecondReducedVatRate => App.Session.VatRateItems.FirstOrDefault(i => i.VatSort == (int) VatSortType.CutVatRate2)?.Value;

      /// <summary>
      /// Gets tax free vat rate.
      /// </summary>
      public string TaxFreeVatRate => App.Session.VatRateItems.FirstOrDefault(i => i.VatSort == (int) VatSortType.ZeroVatRate)?.Value;

      /// <summary>
      /// Gets a value indicating whether Third Vat rate is valid at the time of document.
      /// </summary>
      public virtual bool IsThirdVatRateVisible => Mvx.IoCProvider.Resolve<IVatRateItemService>().IsThirdVatRateValid(Parent.DocumentVatRateValidityDate);

      #endregion Properties

      #region DataCommunication

      /// <inheritdoc />
      public override void HandleParentChange(ParentDataObjectChanged message)
      {
         // The whole data object was replaced, so every derived value is stale at once. All four
         // properties are raised without checking which fields differ. The rate names are not
         // raised, because they read session state and not the document.
         RaisePropertyChanged(nameof(this.PriceHighWithVat));
         RaisePropertyChanged(nameof(this.PriceLowWithVat));
         RaisePropertyChanged(nameof(this.PriceThirdWithVat));
         RaisePropertyChanged(nameof(this.IsThirdVatRateVisible));
      }

      /// <inheritdoc />
      public override void HandleDataChange(ParentDataChanged message)
      {
         // Each computed total is refreshed only when its own base or VAT property changes. For
         // example, a change to PriceLowVAT raises PriceLowWithVat alone, and other property names
         // raise nothing.
         if (message.Property.In(nameof(Document<TDocumentItem>.PriceHigh), nameof(Document<TDocumentItem>.PriceHighVAT)))
         {
            RaisePropertyChanged(nameof(this.PriceHighWithVat));
         }

         if (message.Property.In(nameof(Document<TDocumentItem>.PriceLow), nameof(Document<TDocumentItem>.PriceLowVAT)))
         {
            RaisePropertyChanged(nameof(this.PriceLowWithVat));
         }

         // Raised even while the third rate is hidden, so the total is already current if the rate
         // becomes valid later.
         if (message.Property.In(nameof(Document<TDocumentItem>.PriceThird), nameof(Document<TDocumentItem>.PriceThirdVAT)))
         {
            RaisePropertyChanged(nameof(this.PriceThirdWithVat));
         }

         // Visibility of the third rate is recomputed only when the Date property changes.
         // IsThirdVatRateVisible reads Parent.DocumentVatRateValidityDate, so if that date can
         // change through any other property, the flag is not refreshed by this handler.
         if (message.Property.In(nameof(Document<TDocumentItem>.Date)))
         {
            RaisePropertyChanged(nameof(this.IsThirdVatRateVisible));
         }
      }

      #endregion DataCommunication
   }
}
