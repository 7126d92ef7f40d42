/*
 * Response type for the unblocking zero document; it adds nothing to EkasaResponse.
 */
namespace Velsara.eKasa.Responses
{
    public class EkasaPrintUnblockingEkasaWithZeroDocumentResponse : EkasaResponse
    {
    }
}
