/*
 * Produces the exclusive canonical XML form of an element as UTF-8 bytes, which XmlSigner digests
 * and signs. CanonicalizeElement rebuilds the tree recursively. It keeps only namespace
 * declarations an element visibly uses, declares inherited namespaces the first time they are
 * needed, and orders declarations and attributes. processedNamespaces records which URIs are
 * already declared on the current output path. Because that set is instance state, one instance
 * must not canonicalize two elements at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Velsara.Eet.Security.XmlSigning
{
  public class ExcC14nXmlCanonicalizer : IXmlCanonicalizer
  {
    /// <summary>
    /// Holds the URIs declared by the current element or its output ancestors. Entries are added on
    /// the way down and removed on the way back up.
    /// </summary>
    private HashSet<string> processedNamespaces;

    public string CanonicalizationMethod => "http://www.w3.org/2001/10/xml-exc-c14n#";

    public ExcC14nXmlCanonicalizer()
    {
      processedNamespaces = new HashSet<string>();
    }

    public byte[] Canonicalize(XElement element)
    {
      // Clearing first keeps a call that threw midway from leaving stale URIs behind.
      processedNamespaces.Clear();
      // DisableFormatting stops indentation being added, which would change the bytes.
      string xml = CanonicalizeElement(element).ToString(SaveOptions.DisableFormatting);
      byte[] bytes = Encoding.UTF8.GetBytes(xml);
      return bytes;
    }

    private XElement CanonicalizeElement(XElement element)
    {
      XElement result = new XElement(element.Name);
      // A declaration is kept only if the element's name or one of its attributes uses its URI
      // under its prefix. For example, on <a:x xmlns:a="u" xmlns:b="v"> only xmlns:a survives.
      List<XAttribute> currentElementNamespaces = element.Attributes().Where(a => a.IsNamespaceDeclaration && IsNamespaceUsed(element, a)).ToList();
      foreach (XAttribute nsAttribute in currentElementNamespaces)
      {
        processedNamespaces.Add(nsAttribute.Value);
      }

      List<XAttribute> namespaceAttributes = new List<XAttribute>();
      if (element.Name.Namespace != XNamespace.None)
      {
        // Declares the element's namespace when no output ancestor has. A subtree taken from a
        // larger document, such as a SOAP body, then still carries the declaration for its prefix.
        XAttribute namespaceAttribute = ProcessNamespace(element, element.Name.Namespace);
        if (namespaceAttribute != null)
        {
          namespaceAttributes.Add(namespaceAttribute);
        }
      }
      foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
      {
        if (attribute.Name.Namespace != XNamespace.None && attribute.Name.Namespace != element.Name.Namespace)
        {
          XAttribute namespaceAttribute = ProcessNamespace(element, attribute.Name.Namespace);
          if (namespaceAttribute != null)
          {
            namespaceAttributes.Add(namespaceAttribute);
          }
        }
      }

      // Declarations are sorted by prefix, with the default xmlns keyed as empty. The order is
      // xmlns, then xmlns:a, then xmlns:b.
      foreach (XAttribute a in currentElementNamespaces.Concat(namespaceAttributes).OrderBy(a => a.Name.Namespace == XNamespace.Xmlns ? a.Name.LocalName : string.Empty, StringComparer.Ordinal))
      {
        result.Add(a);
      }

      // Ordinary attributes come after the declarations, sorted by namespace URI and then local
      // name. Unqualified attributes have an empty URI, so they come first.
      foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration).OrderBy(a => a.Name.NamespaceName, StringComparer.Ordinal).ThenBy(a => a.Name.LocalName, StringComparer.Ordinal))
      {
        result.Add(attribute);
      }

      List<XNode> nodes = element.Nodes().ToList();
      if (!nodes.Any())
      {
        // The empty text child makes the output <x></x> rather than <x />, because canonical form
        // has no empty-element tags.
        result.Add(new XText(string.Empty));
      }
      else
      {
        // Only text and element children are kept; comments and processing instructions are
        // dropped.
        foreach (XNode node in nodes)
        {
          if (node is XText)
          {
            result.Add(new XText((XText)node));
          }
          else if (node is XElement)
          {
            XElement canonicalizedElement = CanonicalizeElement((XElement)node);
            result.Add(canonicalizedElement);
          }
        }
      }

      // Removing this element's URIs lets later siblings declare them again.
      foreach (XAttribute nsAttribute in currentElementNamespaces.Concat(namespaceAttributes))
      {
        processedNamespaces.Remove(nsAttribute.Value);
      }

      return result;
    }

    private XAttribute ProcessNamespace(XElement element, XNamespace ns)
    {
      if (processedNamespaces.Contains(ns.NamespaceName))
      {
        return null;
      }

      string prefixOfNamespace = GetNamespacePrefix(element, ns);
      XAttribute result = CreateNamespaceAttribute(prefixOfNamespace, ns.NamespaceName);
      processedNamespaces.Add(ns.NamespaceName);

      return result;
    }

    private bool IsNamespaceUsed(XElement element, XAttribute declaration)
    {
      string prefix = declaration.Name.Namespace == XNamespace.Xmlns ? declaration.Name.LocalName : string.Empty;
      return element.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => a.Name.Namespace)
        .Concat(new[] { element.Name.Namespace })
        .Any(ns => ns != XNamespace.None && ns.NamespaceName == declaration.Value && GetNamespacePrefix(element, ns) == prefix);
    }

    /// <summary>
    /// Searches this element and its ancestors for a prefix. A URI with no prefix maps to empty,
    /// which CreateNamespaceAttribute turns into a default xmlns declaration.
    /// </summary>
    private string GetNamespacePrefix(XElement element, XNamespace ns)
    {
      if (ns == element.GetDefaultNamespace())
      {
        return string.Empty;
      }

      return element.GetPrefixOfNamespace(ns) ?? string.Empty;
    }

    private XAttribute CreateNamespaceAttribute(string prefixOfNamespace, string namespaceName)
    {
      return new XAttribute(prefixOfNamespace == string.Empty ? (XName)"xmlns" : XNamespace.Xmlns + prefixOfNamespace, namespaceName);
    }
  }
}
