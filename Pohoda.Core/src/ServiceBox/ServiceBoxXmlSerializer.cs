/*
 * Turns a ServiceBoxDataContainer into a SOAP 1.1 InsertMessage request and reads the
 * InsertMessageResult from the reply. The request has the shape Envelope > Body > InsertMessage.
 * InsertMessage holds, in this order, the form fields, the optional files list and a version
 * element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pohoda.Core.Util;

namespace Pohoda.Core.ServiceBox
{
   [IocRegisterIncludingInterfacesAsMultiInstance]
   public class ServiceBoxXmlSerializer : IServiceBoxXmlSerializer
   {
      private const string RequestVersion = "1.0";

      public XDocument SerializeRequest(ServiceBoxDataContainer data)
      {
         // RequestVersion is also used as the XML declaration's version, so changing the constant
         // changes both the declaration and the RequestVersion element.
         var xmlResult = new XDocument
         {
            Declaration = new XDeclaration(RequestVersion, "utf-8", "true")
         };

         // The explicit xmlns attributes fix the prefixes xsi, xsd and soap in the output. The
         // xmlns attribute on InsertMessage makes ServiceBoxNamespace the default namespace, so
         // InsertMessage and its children are written without a prefix.
         xmlResult.Add(new XElement(ServiceBoxXmlNames.Envelope,
            new XAttribute(XNamespace.Xmlns + "xsi", ServiceBoxXmlNames.XsiNamespace),
            new XAttribute(XNamespace.Xmlns + "xsd", ServiceBoxXmlNames.XsdNamespace),
            new XAttribute(XNamespace.Xmlns + "soap", ServiceBoxXmlNames.SoapNamespace),

            new XElement(ServiceBoxXmlNames.Body,
               new XElement(ServiceBoxXmlNames.InsertMessage,
                  new XAttribute("xmlns", ServiceBoxXmlNames.ServiceBoxNamespace),
                  GetServiceBoxFormElement(data),
                  GetServiceBoxFilesElement(data.Files),
                  GetRequestVersionElement()
               )
            )
         ));

         return xmlResult;
      }

      public ServiceBoxResult ParseResponse(XDocument xml)
      {
         // Descendants searches the whole document, so the result element is found however deep in
         // the SOAP body it sits; only the first match is used.
         var insertMessageResultElement = xml.Descendants(ServiceBoxXmlNames.InsertMessageResult).FirstOrDefault();
         if (insertMessageResultElement == null)
         {
            throw new System.Exception("InsertMessageResult not found in response XML!");
         }

         // The bool cast accepts xs:boolean text such as true or 1 and throws on anything else;
         // Single throws if Success is missing or repeated.
         var result = new ServiceBoxResult { Success = (bool)insertMessageResultElement.Descendants(ServiceBoxXmlNames.Success).Single() };
         if (!result.Success)
         {
            // ErrorMessage is read only on failure and must then appear exactly once, or Single
            // throws.
            result.ErrorMessage = (string)insertMessageResultElement.Descendants(ServiceBoxXmlNames.ErrorMessage).Single();
         }

         return result;
      }

      private XElement GetServiceBoxFormElement(ServiceBoxDataContainer data)
      {
         // A null property yields an empty element, so all seven form elements are present in
         // every request.
         return new XElement(ServiceBoxXmlNames.ServiceBoxForm,
            new XElement(ServiceBoxXmlNames.UserId, data.UserId),
            new XElement(ServiceBoxXmlNames.Email, data.Email),
            new XElement(ServiceBoxXmlNames.Name, data.Name),
            new XElement(ServiceBoxXmlNames.Company, data.Company),
            new XElement(ServiceBoxXmlNames.Address, data.Address),
            new XElement(ServiceBoxXmlNames.Subject, data.Subject),
            new XElement(ServiceBoxXmlNames.Message, data.Message)
         );
      }

      private XElement GetServiceBoxFilesElement(IReadOnlyCollection<ServiceBoxFile> files)
      {
         // Returning null makes LINQ to XML skip this content, so a request without files has no
         // ServiceBoxFiles element at all.
         if (files == null || !files.Any())
         {
            return null;
         }

         return new XElement(ServiceBoxXmlNames.ServiceBoxFiles, GetServiceBoxFileElements(files));
      }

      private IEnumerable<XElement> GetServiceBoxFileElements(IEnumerable<ServiceBoxFile> files)
      {
         // Builds one ServiceBoxFile element per attachment, in list order, each with its Name and
         // Base64 Content.
         return files.Select(file => new XElement(ServiceBoxXmlNames.ServiceBoxFile,
            new XElement(ServiceBoxXmlNames.FileName, file.Name),
            new XElement(ServiceBoxXmlNames.Content, file.Base64Content)
         ));
      }

      private XElement GetRequestVersionElement()
      {
         return new XElement(ServiceBoxXmlNames.RequestVersion, RequestVersion);
      }
   }
}
