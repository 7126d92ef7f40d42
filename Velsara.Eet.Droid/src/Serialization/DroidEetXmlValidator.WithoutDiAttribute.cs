/*
 * Validates an EET request XDocument against XSD schemas loaded lazily on first use.
 * EnsureInitialized runs the base initialization, then builds and compiles the schema set once.
 * Its resolver fetches referenced schemas through the base class's GetXmlUrlResolverStream.
 * Validation errors go to HandleValidationError, warnings are dropped, and the result the base
 * class accumulates is returned.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Velsara.Eet.Serialization;

namespace Velsara.Eet.Droid.Serialization
{
    public class DroidEetXmlValidator : EetXmlValidatorBase, IEetXmlValidator
    {
        private XmlSchemaSet schemaSet;

        public EetXmlValidationResult ValidateRequest(XDocument doc)
        {
            EnsureInitialized();

            doc.Validate(schemaSet, (sender, args) =>
            {
                // Warnings do not make a request invalid; only errors are recorded.
                if (args.Severity != XmlSeverityType.Error)
                    return;

                HandleValidationError(args.Message);
            });

            return ValidationResult;
        }

        protected override void EnsureInitialized()
        {
            base.EnsureInitialized();

            if (schemaSet == null)
            {
                Initialize();
            }
        }

        private void Initialize()
        {
            schemaSet = new XmlSchemaSet();
            schemaSet.XmlResolver = new ResourceXsdResolver();

            FillSchemaSet();

            // Compiling after all schemas are added resolves references between them before the
            // first validation.
            schemaSet.Compile();
        }

        protected override void AddSchemaToSchemaSet(Stream schemaStream, string targetNamespace)
        {
            // A null stream, for example a resource that could not be found, is skipped without
            // error.
            if (schemaStream != null)
            {
                using (var r = new XmlTextReader(schemaStream))
                {
                    schemaSet.Add(targetNamespace, r);
                }
            }
        }

        private class ResourceXsdResolver : XmlUrlResolver
        {
            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                return GetXmlUrlResolverStream(absoluteUri);
            }
        }
    }
}
