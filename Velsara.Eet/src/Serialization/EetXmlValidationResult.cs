/*
 * Outcome of an XML validation: a pass flag plus accumulated error text.
 */
namespace Velsara.Eet.Serialization
{
    public class EetXmlValidationResult
    {
        public bool IsOk { get; set; }
        
        public string Message { get; set; }
    }
}
