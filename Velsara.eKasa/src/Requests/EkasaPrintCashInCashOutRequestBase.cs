using StwDataModels = Velsara.eKasa.DataModels;

namespace Velsara.eKasa.Requests
{
    /// <summary>
    /// Base for request print cash in or cash out
    /// </summary>
    public abstract class EkasaPrintCashInCashOutRequestBase<TEkasaRequest>: EkasaRequestBase<TEkasaRequest>
        where TEkasaRequest: EkasaRequestBase<TEkasaRequest>
    {
        /// <summary>
        /// The EkasaDocument document
        /// </summary>
        public StwDataModels.EkasaDocument EkasaDocument { get; set; }
    }
}
