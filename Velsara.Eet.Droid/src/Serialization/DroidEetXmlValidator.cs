/*
 * Validates EET request XML against schemas supplied through the base class. It builds the
 * XmlSchemaSet lazily on first use and reuses it afterwards. Schema includes and imports are
 * resolved through the base class's stream lookup rather than by URL. Warnings are ignored; errors
 * go to HandleValidationError, and the base's ValidationResult is returned.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Velsara.DependencyInjection;
using Velsara.Eet.Serialization;

namespace Velsara.Eet.Droid.Serialization
{
	[StwDi.Singleton]
	public class DroidEetXmlValidator : EetXmlValidatorBase, IEetXmlValidator
	{
		private XmlSchemaSet schemaSet;

		public EetXmlValidationResult ValidateRequest(XDocument doc)
		{
			EnsureInitialized();

			doc.Validate(schemaSet, (sender, args) =>
			{
				if (args.Severity == XmlSeverityType.Warning) return; // ignore warnings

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
			schemaSet = new XmlSchemaSet { XmlResolver = new ResourceXsdResolver() };

			FillSchemaSet();

			schemaSet.Compile();
		}

		protected override void AddSchemaToSchemaSet(Stream schemaStream, string targetNamespace)
		{
			// A null stream is skipped, so no schema is added for that namespace.
			if (schemaStream != null)
			{
				using (var reader = new XmlTextReader(schemaStream))
				{
					schemaSet.Add(targetNamespace, reader);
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
