/*
 * Issued offer PDF sharing choice; the offer is its only member.
 */
namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums
{
    public enum IssuedOfferPdfTypeToShareChoiceEnum
    {
        ShowIssuedOffer
    }
}
