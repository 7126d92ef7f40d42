/*
 * Pinned lowercase hex thumbprints that the verification service expects for each host. MphCzProd
 * and MphSkProd hold the same value, as do EetPg and EetProd, so each pair of hosts expects one
 * certificate.
 */
namespace Pohoda.Core.Api.Core.Security.Constants
{
    public static class ApiCertificateThumbprintConstants
    {
        public const string MphTest = "ff04f7840b8123f1f17a0c32eb5d7f2a362f59d0";
        public const string MphCzBeta = "c851d70d760380faf3235cba7a60837e6268efdd";
        public const string MphCzProd = "19a6818bc11fc8cc11ec1ac963b51242b336f1e3";
        public const string MphSkProd = "19a6818bc11fc8cc11ec1ac963b51242b336f1e3";
        public const string EetPg = "cafc9130c5ca3dac7ff9efaaeeca4ed2c47506bb";
        public const string EetProd = "cafc9130c5ca3dac7ff9efaaeeca4ed2c47506bb";
        public const string DevOps = "5ddb8d71dbb6bb65c0ab3f9df36b7a4a074fe0d2";
    }
}
