/*
 * Central XML names for the service's SOAP messages: namespaces, the SOAPAction header value, and
 * each element name that ServiceBoxXmlSerializer writes or reads. All request and response
 * elements live in ServiceBoxNamespace. Renaming an element here therefore changes both the
 * request layout and what ParseResponse looks for.
 */
using System.Xml.Linq;

namespace Pohoda.Core.ServiceBox
{
   internal class ServiceBoxXmlNames
   {
      internal static XNamespace XsiNamespace => "http://www.w3.org/2001/XMLSchema-instance";
      internal static XNamespace XsdNamespace => "http://www.w3.org/2001/XMLSchema";
      internal static XNamespace SoapNamespace => "http://schemas.xmlsoap.org/soap/envelope/";
      internal static XNamespace ServiceBoxNamespace => "http://vendor.example/zc/ServiceBox";
      internal static string SoapAction => "http://vendor.example/zc/ServiceBox/InsertMessage";

      /// <summary>
      /// Envelope, Body and the namespaces are recomputed on each access, while the names below are
      /// static fields built once.
      /// </summary>
      internal static XName Envelope => SoapNamespace + "Envelope";
      internal static XName Body => SoapNamespace + "Body";
      internal static XName InsertMessage = ServiceBoxNamespace + "InsertMessage";

      internal static XName ServiceBoxForm = ServiceBoxNamespace + "ServiceBoxForm";
      internal static XName UserId = ServiceBoxNamespace + "UserId";
      internal static XName Email = ServiceBoxNamespace + "Email";
      internal static XName Name = ServiceBoxNamespace + "Name";
      internal static XName Company = ServiceBoxNamespace + "Company";
      internal static XName Address = ServiceBoxNamespace + "Address";
      internal static XName Subject = ServiceBoxNamespace + "Subject";
      internal static XName Message = ServiceBoxNamespace + "Message";

      internal static XName ServiceBoxFiles = ServiceBoxNamespace + "ServiceBoxFiles";
      internal static XName ServiceBoxFile = ServiceBoxNamespace + "ServiceBoxFile";
      /// <summary>
      /// This is the same XName as Name: a file's name element and the form's name element share
      /// the local name Name and are told apart only by their parent elements.
      /// </summary>
      internal static XName FileName = ServiceBoxNamespace + "Name";
      internal static XName Content = ServiceBoxNamespace + "Content";

      internal static XName RequestVersion = ServiceBoxNamespace + "RequestVersion";

      internal static XName InsertMessageResult = ServiceBoxNamespace + "InsertMessageResult";
      internal static XName Success = ServiceBoxNamespace + "Success";
      internal static XName ErrorMessage = ServiceBoxNamespace + "ErrorMessage";
   }
}
