/*
 * Turns a supported document rounding type into the RoundingInfo that IRoundingService.Round
 * accepts.
 */
using Pohoda.Core.Services.Calculations.Rounding;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.RoundingResolver
{
    public interface IRoundingTypeResolver
    {
        RoundingInfo GetRoundingInfoByDocumentRoundingType(
            SupportedDocumentRoundingTypeEnum documentRoundingType);
    }
}
