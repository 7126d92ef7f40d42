/*
 * Json.NET model for a Nexo terminal reply. The root wraps SaleToPOIResponse, which carries a
 * payment or a diagnosis response. Each of these holds a Response with result text, error
 * condition and additional response text. POIData and SaleData declare no properties, so nothing
 * is read into them.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Responses.Nexo
{
    public class NexoResponse
    {
        [JsonProperty("SaleToPOIResponse")]
        public SaleToPOIResponse SaleToPOIResponse { get; set; }
    }

    public class SaleToPOIResponse
    {
        [JsonProperty("PaymentResponse")]
        public PaymentResponse PaymentResponse { get; set; }
        [JsonProperty("DiagnosisResponse")]
        public DiagnosisResponse DiagnosisResponse { get; set; }
    }

    public class PaymentResponse
    {
        public POIData POIData { get; set; }
        public SaleData SaleData { get; set; }
        public Response Response { get; set; }
    }

    public class DiagnosisResponse
    {
        public Response Response { get; set; }
    }

    public class Response
    {
        public string Result { get; set; }
        public string ErrorCondition { get; set; }
        public string AdditionalResponse { get; set; }
    }

    public class POIData
    {
    }

    public class SaleData
    {
    }
}
