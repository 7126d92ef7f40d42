/*
 * Turns one item of a document into a PdfDocumentItem row, and folds the children of some parent
 * items into the parent's row when child printing is off. GetDocumentItem copies the item through
 * CreatePdfDocumentItem. It then either merges child prices into a parent of template type 6 or 4,
 * or flags a child whose parent could not be merged. The caller owns the notPrintedChildItems
 * list, which carries state between calls: a parent's Guid is added when its children disagree on
 * VAT, and later child rows look it up. Parents therefore need to be requested before their
 * children.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using Velsara.Pdf.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Export
{
    public static class PhPdfInvoiceHelper
    {
        /// <summary>
        /// The index is a position in document.Items, and each call builds one row. The same
        /// notPrintedChildItems instance must be passed for every row of a document, or child rows
        /// cannot see the Guids recorded by their parent.
        /// </summary>
        public static PdfDocumentItem GetDocumentItem(IDocument document, int index, bool isStockItemChildPrintingAllowed, List<Guid> notPrintedChildItems, bool isItemTemplateDescriptionPrinted)
        {
            // This value stands in for the parent row's quantity when that quantity is zero.
            int documentItemIndex = 1;

            var documentItem = document.Items.ElementAt(index);
            var newDocumentItem = CreatePdfDocumentItem(documentItem, document, isItemTemplateDescriptionPrinted);

            // With child printing disabled, a parent of template type 6 or 4 absorbs its children
            // of relation type 3 or 2. With it enabled, every item takes the else branch and
            // prints as its own row.
            if (documentItem.ItemTemplateType.In(6, 4) && !isStockItemChildPrintingAllowed)
            {
                var childrenDocumentItems = document.Items.Where(i => i.ParentItemGuid == documentItem.Guid && i.RelationType.In(3, 2)).ToList();

                // Fewer than two distinct values means the children share one VAT rate. An empty
                // child list also passes both checks; it then merges nothing, and
                // CompletOrSuiteItemsIsVatIncluded becomes false.
                var isChildItemRateVatTotal = childrenDocumentItems.Select(x => x.RateVAT)
                                                           .Distinct()
                                                           .Count() < 2;

                var isChildItemPayVatTotal = childrenDocumentItems.Select(x => x.PayVAT)
                                                           .Distinct()
                                                           .Count() < 2;

                if (isChildItemRateVatTotal && isChildItemPayVatTotal)
                {
                    // All children share one PayVAT value here, so the first child stands for all
                    // of them.
                    newDocumentItem.CompletOrSuiteItemsIsVatIncluded = childrenDocumentItems.Select(x => x.PayVAT)
                                                                                            .FirstOrDefault();
                    // A zero parent quantity is replaced by 1 so that the division in the unit
                    // price step below never divides by zero.
                    if (newDocumentItem.Quantity == (decimal)default)
                    {
                        newDocumentItem.Quantity = (decimal)documentItemIndex;
                    }

                    var isForeignCurrency = document is IForeignCurrencyDocument foreignDocument && foreignDocument.IsDocumentInForeignCurrency;
                    foreach (var childDocumentItem in childrenDocumentItems)
                    {
                        // Every child carries the same rate, so assigning it on each pass leaves
                        // that shared rate on the parent.
                        newDocumentItem.VatRate = childDocumentItem.RateVAT;
                        // These casts assume each item of a foreign-currency document implements
                        // IForeignCurrencyDocumentItem.
                        var childUnitPrice = isForeignCurrency ? ((IForeignCurrencyDocumentItem)childDocumentItem).UnitPriceInForeignCurrency : childDocumentItem.UnitPrice;
                        var childPrice = isForeignCurrency ? ((IForeignCurrencyDocumentItem)childDocumentItem).PriceInForeignCurrency : childDocumentItem.Price;
                        var childPriceVat = isForeignCurrency ? ((IForeignCurrencyDocumentItem)childDocumentItem).PriceVatInForeignCurrency : childDocumentItem.PriceVAT;
                        // The child's total is spread over the parent quantity. For example,
                        // parent quantity 2, child unit price 10 and child quantity 3 add 10*3/2 =
                        // 15 to the parent's unit price.
                        newDocumentItem.UnitPrice = newDocumentItem.UnitPrice + (childUnitPrice * childDocumentItem.Quantity) / newDocumentItem.Quantity;
                        // These child amounts are taken in the same currency as the parent row's
                        // prices.
                        newDocumentItem.Price += childPrice;
                        newDocumentItem.PriceVat += childPriceVat;
                    }
                }
                else
                {
                    // The children have mixed VAT, so the parent row is flagged and its Guid is
                    // recorded. Its children are then marked when they are reached.
                    newDocumentItem.IsCompletOrSuiteWithChildrenInDifferentVatRate = true;
                    notPrintedChildItems.Add(documentItem.Guid);
                }
            }
            else
            {
                bool hasSuiteRelationWithDifferentVatRate = false;
                // A child row is flagged only if an earlier call already recorded its parent in
                // notPrintedChildItems.
                if (documentItem.RelationType.In(2, 3))
                {
                    if (notPrintedChildItems.Any(i => i == documentItem.ParentItemGuid))
                    {
                        hasSuiteRelationWithDifferentVatRate = true;
                    }
                }
                newDocumentItem.HasCompletOrSuiteRelationWithDifferentVatRate = hasSuiteRelationWithDifferentVatRate;
            }
            return newDocumentItem;
        }

        /// <summary>
        /// Foreign-currency prices are used only when the document is an IForeignCurrencyDocument
        /// that reports being in foreign currency. The two extension calls then fill the
        /// registration number and the descriptions on the same object before it is returned.
        /// </summary>
        private static PdfDocumentItem CreatePdfDocumentItem(IDocumentItem documentItem, IDocument document, bool isItemTemplateDescriptionPrinted)
        {
            var isForeignCurrency = document is IForeignCurrencyDocument doc && doc.IsDocumentInForeignCurrency;
            var item = new PdfDocumentItem()
            {
                ItemTemplateType = documentItem.ItemTemplateType,
                Code = documentItem.Code,
                Unit = documentItem.Unit,
                Quantity = documentItem.Quantity,
                Text = documentItem.Text,
                Note = documentItem.Note,
                IsVatIncluded = documentItem.PayVAT,
                DiscountPercentage = documentItem.DiscountPercentage,
                UnitPrice = isForeignCurrency
                ? ((IForeignCurrencyDocumentItem)documentItem).UnitPriceInForeignCurrency
                : documentItem.UnitPrice,
                Price = isForeignCurrency
                ? ((IForeignCurrencyDocumentItem)documentItem).PriceInForeignCurrency
                : documentItem.Price,
                VatRate = documentItem.RateVAT,
                PriceVat = isForeignCurrency
                ? ((IForeignCurrencyDocumentItem)documentItem).PriceVatInForeignCurrency
                : documentItem.PriceVAT,
                RelationType = documentItem.RelationType,
                IsCompletOrSuiteWithChildrenInDifferentVatRate = false
            };

            documentItem.SetDocumentItemToPrintableRegistrationNumber(item);
            documentItem.SetDocumentItemBriefAndDetailedDescription(item, isItemTemplateDescriptionPrinted);
            return item;
        }
    }
}
