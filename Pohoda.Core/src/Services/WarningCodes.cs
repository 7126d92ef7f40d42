/*
 * Warning code strings; nested classes prefix their codes with the area name, so identical member
 * names stay distinct.
 */
namespace Pohoda.Core.Services
{
    public static class WarningCodes
    {
        //Warnings without HostErrorCode
        public const string ItemsHaveNotBeenAddedToDocumentDueToNoStorageRights = "ItemsHaveNotBeenAddedToDocumentDueToNoStorageRights";

        //Warnings with HostErrorCode
        public static class InvoiceDeduction
        {
            /// <summary>
            /// nameof yields the bare member name, giving
            /// "InvoiceDeduction.ItemTemplateQuantityReduced".
            /// </summary>
            public const string ItemTemplateQuantityReduced = "InvoiceDeduction." + nameof(ItemTemplateQuantityReduced);
        }

        public static class ReceivedOrder
        {
            public const string ItemTemplateQuantityReduced = "ReceivedOrder." + nameof(ItemTemplateQuantityReduced);
        }
    }
}
