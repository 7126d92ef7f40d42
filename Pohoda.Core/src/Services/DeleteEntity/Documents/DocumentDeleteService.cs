/*
 * Shared deletion logic for documents with items. Deletion requires three checks in order, and
 * each runs only if the previous one passed: the base checks, then item-template rights from the
 * document view-model service, then a stock check. The stock check runs only for document types
 * that affect item-template quantities. It loads the referenced item templates and registration
 * numbers in one batch each, then tests each quantity-bearing item, with its quantity negated,
 * against template stock and registration-number quantities. The first item that fails shows a
 * toast naming the template and blocks deletion.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using MvvmCross;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Documents;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
   public abstract class DocumentDeleteService<TDocument, TDocumentItem> : EntityDeleteServiceBase<TDocument>
      where TDocument : Document<TDocumentItem>, new()
      where TDocumentItem : DocumentItem
   {
      /// <summary>
      /// Format string whose first placeholder receives the document number.
      /// </summary>
      protected abstract string DeletedEntityTitle { get; }

      /// <summary>
      /// Sealed so subclasses vary only the title; a title such as "Delete {0}?" with document
      /// number 42 yields "Delete 42?".
      /// </summary>
      protected sealed override string DeletedEntityDescription => string.Format(DeletedEntityTitle, Entity.DocumentNumber);

      protected override async Task<bool> CanDeleteEntity()
      {
         bool canDelete = await base.CanDeleteEntity();
         if (canDelete)
         {
            // Rights are queried only when the base check passed.
            canDelete = await Mvx.IoCProvider.Resolve<IDocumentViewModelService<TDocument>>().CheckIfCanDeleteDocumentAccordingToRightsForItemTemplates(Entity);
         }

         if (canDelete)
         {
            canDelete = await CheckQuantityOfItemTemplatesBeforeDeleteDocument(Entity);
         }

         return canDelete;
      }

      private async Task<bool> CheckQuantityOfItemTemplatesBeforeDeleteDocument(TDocument entity)
      {
         IDocumentService<TDocument> documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>();
         IDocumentItemService<TDocumentItem> documentItemService = Mvx.IoCProvider.Resolve<IDocumentItemService<TDocumentItem>>();
         DetailContextItemTemplateCalculationService itemTemplateCalculationService = Mvx.IoCProvider.Resolve<DetailContextItemTemplateCalculationService>();
         ItemTemplateTransferQuantityCalculationProvider itemTemplateTransferQuantityCalculationProvider = Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>();

         // Document types that do not move item-template quantities skip all loading and pass.
         if (!documentService.IsDocumentAffectingItemTemplateQuantity)
         {
            return true;
         }

         // Relevant ids
         List<System.Guid> relatedItemTemplateIds = entity.Items
               .Select(x => x.ItemTemplateGuid)
               .WhereNotNull()
               .Distinct()
               .ToList();
         // Only items implementing IRegistrationNumberSupport contribute here; null guids are
         // dropped and duplicates collapsed, so each entity is fetched once.
         List<System.Guid> relatedRegistrationNumberIds = entity.Items
               .OfType<IRegistrationNumberSupport>()
               .Select(x => x.RegistrationNumberGuid)
               .WhereNotNull()
               .Distinct()
               .ToList();

         // Related entities
         List<ItemTemplate> relatedItemTemplateList = null;
         // A list stays null when it has no ids, so the later lookups use ?. and find nothing.
         if (relatedItemTemplateIds.Count != 0)
         {
            relatedItemTemplateList = await Mvx.IoCProvider.Resolve<ItemTemplateService>().GetEntityListAsync(relatedItemTemplateIds);
         }
         List<RegistrationNumber> relatedRegistrationNumberList = null;
         if (relatedRegistrationNumberIds.Count != 0)
         {
            relatedRegistrationNumberList = await Mvx.IoCProvider.Resolve<RegistrationNumberService>().GetEntityListAsync(relatedRegistrationNumberIds);
         }

         foreach (TDocumentItem documentItem in entity.Items)
         {
            // An item counts only if it references a template, the item service says it affects
            // quantity, and the template type is one whose quantity is checked.
            bool isItemAffectingItemTemplateQuantity = documentItem.ItemTemplateGuid.HasValue && documentItemService.IsDocumentItemAffectingItemTemplateQuantity(documentItem) && itemTemplateCalculationService.IsItemTemplateTypeWithQuantityCheck(documentItem.ItemTemplateType);
            decimal? transferValue = documentItem.Quantity;

            // Items without a quantity are skipped.
            if (isItemAffectingItemTemplateQuantity && transferValue.HasValue)
            {
               // The check tests the opposite of the item's recorded movement: a quantity of 5 is
               // tested as a transfer of -5.
               decimal correctedTransferValue = transferValue.Value * -1;

               // Are there enough accompanying warehouses
               ItemTemplate itemTemplate = relatedItemTemplateList?.FirstOrDefault(x => x.Guid == documentItem.ItemTemplateGuid);
               // A template missing from the loaded list passes this check instead of blocking
               // deletion.
               bool isValueAvailable = itemTemplate == null || itemTemplateCalculationService.CanTransferItemTemplate(itemTemplate, new DataTypes.ItemTemplateTransferredQuantityHolder(correctedTransferValue, itemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(typeof (TDocument))), null);

               // Are there enough registration number quantities
               bool isValueDesiredInRegistrationNumber = true;
               if (documentItem is IRegistrationNumberSupport documentItemRegistrationNumberSupport)
               {
                  // Check quantities if possible
                  if (documentItemRegistrationNumberSupport.RegistrationNumberGuid.HasValue)
                  {
                     RegistrationNumber relevantRegistrationNumber = relatedRegistrationNumberList?.FirstOrDefault(x => x.Guid == documentItemRegistrationNumberSupport.RegistrationNumberGuid);
                     // Both the registration number and its template must be found, because the
                     // template's root warehouse division is passed in; otherwise the flag stays
                     // true.
                     if (relevantRegistrationNumber != null && itemTemplate != null)
                     {
                        isValueDesiredInRegistrationNumber = Mvx.IoCProvider.Resolve<RegistrationNumberCalculationService>().DetermineIfDesiredQuantityIsValid(relevantRegistrationNumber.ComplaintQuantity, relevantRegistrationNumber.AvailableQuantity, new DataTypes.ItemTemplateTransferredQuantityHolder(correctedTransferValue, itemTemplateTransferQuantityCalculationProvider.GetItemTemplateCalculationQuantityHolder(typeof (TDocument))),
                              itemTemplate.RootWarehouseDivisionGuid);
                     }
                  }
               }

               // Deletion stops at the first item that fails either check, and later items are not
               // examined.
               if (!(isValueDesiredInRegistrationNumber && isValueAvailable))
               {
                  // Data cannot be transferred
                  Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowToast(string.Format(SharedStrings.ItemTemplateTransferInsufficientStockQuantityWithName, itemTemplate?.Name));
                  return false;
               }
            }
         }

         // Reached only when every relevant item passed.
         return true;
      }
   }
}
