/*
 * Pins the expected server certificate thumbprint for each API environment as 40-character hex
 * strings; the CZ and SK production entries hold the same value.
 */
namespace Velsara.ServerCertificateValidation.Constants {
    internal static class ApiCertificateThumbprintConstants {
        public const string MphTest = "4b1c2ecdd2698e86cd5ea972b759ff56938b8bc6";
        public const string MphCzBeta = "69f1f1825eff95c983145b88507feaf0ba5da039";
        public const string MphCzProd = "eaa00add9f8bd46ac00b7aafed5ed0a2995a0348";
        public const string MphSkProd = "eaa00add9f8bd46ac00b7aafed5ed0a2995a0348";
        public const string DevOps = "5ddb8d71dbb6bb65c0ab3f9df36b7a4a074fe0d2";
    }
}
