using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;
using System.Collections.Generic;

namespace Mivoza.Pdf.Portfolios
{
	/// <summary>
	/// 	Represents an container for portfolio attribute definition. Each attribute definition is mapped to a key name, and can use used	to set eachs attribute display properties.
	/// </summary>
	public class PdfPortfolioAttributeDefinitions
	{
        private PdfCosDictionary dictionary;
        private Dictionary<string, PdfPortfolioAttributeDefinition> definitions;

        /// <summary>
        ///     Initializes a new instance of PdfPortfolioAttributeDefinitions.
        /// </summary>
		public PdfPortfolioAttributeDefinitions()
        {
            dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = PdfNames.CollectionSchema;
            definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();
        }

        /// <summary>
        ///     Initailizes a new instance of PdfPortfolioAttributeDefinitions from an existing PdfCosDictionary
        /// </summary>
		internal PdfPortfolioAttributeDefinitions(PdfCosDictionary dictionary)
        {
            // Every entry holding a dictionary becomes a definition under its raw key, including
            // its leading slash.
            this.dictionary = dictionary;
            definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();
			string[] keys = dictionary.Keys;
			foreach(string key in keys)
			{
				PdfCosDictionary attributeDictionary = dictionary[key] as PdfCosDictionary;
				if(attributeDictionary != null)
				{
					PdfPortfolioAttributeDefinition definition = new PdfPortfolioAttributeDefinition(attributeDictionary);
                    definitions[key] = definition;
				}
			}
		}

        /// <summary>
        ///     Gets the data container.
        /// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
                return dictionary;
			}
		}
		
		/// <summary>
		///		Gets or sets a PdfPortfolioAttributeDefinition for given key. Key cannot be null or empty and cannot be Type.
		/// </summary>
		public PdfPortfolioAttributeDefinition this[string key]
		{
			get
			{
				if(key == null || key.Length == 0)
				{
					throw new ArgumentNullException("key", "key cannot be null or empty.");
				}
				// Keys are stored as names with a leading slash, so callers pass and get keys
				// without it.
				key = "/" + PdfSyntaxHelper.EscapeName(key);
				if(definitions.ContainsKey(key))
				{
					return definitions[key];
				}
				return null;
			}
			set
			{
				if(key == null || key.Length == 0)
				{
					throw new ArgumentNullException("key", "key cannot be null or empty.");
				}
				// "Type" is checked before the key is converted, so only the exact plain form is
				// refused.
				if(key == "Type")
				{
					throw new ArgumentException("key", "'Type' is a reserved key.");
				}
				key = "/" + PdfSyntaxHelper.EscapeName(key);

				if(value != null)
				{
					dictionary[key] = value.CosDictionary;
					definitions[key] = value;
				}
				else
				{
					if(definitions.ContainsKey(key))
					{
                        definitions.Remove(key);
					}
					// A null value removes the definition from the map and from the dictionary.
					dictionary.RemoveKey(key);
				}
			}
		}


		/// <summary>
		///		Returns an array of the keys.
		/// </summary>
		public string[] Keys
		{
			get
			{
				string[] result = new string[definitions.Count];

                definitions.Keys.CopyTo(result, 0);
                
                for(int i = 0; i < result.Length; i++)
				{
					// Drops the leading slash and converts each key back to its plain form.
					result[i] = PdfSyntaxHelper.UnescapeName(result[i].Substring(1));
				}
				return result;
			}
		}
	}
}
