/*
 * Shared plumbing for XML schema validators: it loads XSD files embedded as resources in the
 * assembly that defines IEetXmlValidator, hands each one to the subclass's AddSchemaToSchemaSet
 * with its target namespace, and collects errors into ValidationResult. EnsureInitialized must run
 * before HandleValidationError, which dereferences ValidationResult.
 */
using System;
using System.IO;
using System.Reflection;
using Velsara.Common.Util;

namespace Velsara.Eet.Serialization
{
    public abstract class EetXmlValidatorBase
    {
        protected EetXmlValidationResult ValidationResult { get; set; }

        protected static Stream GetXmlUrlResolverStream(Uri absoluteUri)
        {
            // Only the file name of the URI is kept, so any location ending in envelope.xsd maps
            // to Velsara.Eet.Resources.Xsd.envelope.xsd; a name with no matching resource yields a
            // null stream.
            string resourceName = @"Velsara.Eet.Resources.Xsd." + Path.GetFileName(absoluteUri.LocalPath);
            return typeof(IEetXmlValidator).GetTypeInfo().Assembly.GetManifestResourceStream(resourceName);
        }

        protected virtual void EnsureInitialized()
        {
            ValidationResult = new EetXmlValidationResult
            {
                IsOk = true
            };
        }

        /// <summary>
        /// Marks the result as failed and appends each message on a new line, with no leading
        /// newline before the first.
        /// </summary>
        protected void HandleValidationError(string message)
        {
            ValidationResult.IsOk = false;

            if (ValidationResult.Message == null)
            {
                ValidationResult.Message = message;
            }
            else
            {
                ValidationResult.Message += Environment.NewLine + message;
            }
        }

        protected void FillSchemaSet()
        {
            foreach (Tuple<string, string> item in Enumerables.Create(Tuple.Create("http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd", "Velsara.Eet.Resources.Xsd.oasis-200401-wss-wssecurity-secext-1.0.xsd"),
                Tuple.Create("http://schemas.xmlsoap.org/soap/envelope/", "Velsara.Eet.Resources.Xsd.envelope.xsd"),
                Tuple.Create("http://fs.mfcr.cz/eet/schema/v3", "Velsara.Eet.Resources.Xsd.EETXMLSchema.xsd")))
            {
                // The stream is disposed as soon as AddSchemaToSchemaSet returns, so
                // implementations must finish reading it inside that call.
                using (Stream schemaStream = typeof(IEetXmlValidator).GetTypeInfo().Assembly.GetManifestResourceStream(item.Item2))
                {
                    AddSchemaToSchemaSet(schemaStream, item.Item1);
                }
            }
        }

        protected abstract void AddSchemaToSchemaSet(Stream schemaStream, string targetNamespace);
    }
}
