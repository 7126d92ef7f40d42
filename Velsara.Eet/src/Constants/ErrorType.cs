/*
 * Error codes that EetException carries. CreateRequestXml raises RequestXmlValidationError when
 * the request XML fails validation.
 */
namespace Velsara.Eet.Constants
{
    public enum ErrorType
    {
        TemporaryTechnicalError = -1,
        SaleRegistrationRequestSuccessfullyProcessed = 0,
        XmlEncodingInvalid = 2,
        XmlMessageStructureInvalid = 3,
        SoapMessageSignatureInvalid = 4,
        TaxPayerSecurityCodeInvalid = 5,
        TaxIdentificationNumberStructureInvalid = 6,
        MessageTooBig = 7,
        TechnicalOrDataError = 8,
        UnspecifiedError = 1000,
        Timeout = 1001,
        NoInternetConnection = 1002,
        RequestXmlValidationError = 1003,
        EetSettingsIncomplete = 1004,
    }
}
