/*
 * Checks a request XML document, returning a validation result object.
 */
using System.Xml.Linq;

namespace Velsara.Eet.Serialization
{
    public interface IEetXmlValidator
    {
        EetXmlValidationResult ValidateRequest(XDocument doc);
    }
}
