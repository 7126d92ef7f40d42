/*
 * Builds request XML from service box data and parses response XML into a result.
 */
using System.Xml.Linq;

namespace Pohoda.Core.ServiceBox
{
    public interface IServiceBoxXmlSerializer
    {
        XDocument SerializeRequest(ServiceBoxDataContainer data);
        ServiceBoxResult ParseResponse(XDocument xml);
    }
}
