/*
 * Holds validation error codes as const strings, which are copied into calling assemblies at
 * compile time, so changing one means recompiling them.
 */
namespace Velsara.QrCode.DataModels
{
    public static class QrCodeValidationErrorConst
    {
        public const string ErrorInvalidStructure = "ERROR_INVALID_STRUCTURE";

        public const string ErrorInvalidLength = "ERROR_INVALID_LENGTH";

        public const string ErrorRequiredPropertyIsEmpty = "ERROR_REQUIRED_PROPERTY_IS_EMPTY";
    }
}
