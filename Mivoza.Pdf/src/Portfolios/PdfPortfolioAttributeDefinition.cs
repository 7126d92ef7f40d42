using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Portfolios
{
	/// <summary>
	/// Wraps one attribute entry (a CollectionField dictionary) of the portfolio schema.
	/// </summary>
	public class PdfPortfolioAttributeDefinition
	{
        
        /// <summary>
        /// Order must match the PdfPortfolioAttributeDefinitionType values, since the enum is cast
        /// to and from an index into this array.
        /// </summary>
        private static string[] pdfPortfolioAttributeDefinitionString = new string[]
        {
            "/S",               
            "/D",               
            "/N",               
            "/F",               
            "/Desc",            
            "/ModDate",         
            "/CreationDate",    
            "/Size"             
        };
		
		private PdfCosDictionary dictionary;
        
        /// <summary>
        ///     Initializes a new instance of PdfPortfolioAttributeDefinition
        /// </summary>
		public PdfPortfolioAttributeDefinition()
		{
			dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = PdfNames.CollectionField;
		}

        /// <summary>
        ///     Initializes a new instance of PdfPortfolioAttributeDefinition.
        /// </summary>
		internal PdfPortfolioAttributeDefinition(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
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
		///		Gets and sets the attribute type.
		/// </summary>
		public PdfPortfolioAttributeDefinitionType Type
		{
			get
			{
				PdfPortfolioAttributeDefinitionType result = PdfPortfolioAttributeDefinitionType.NoType;
				string type = dictionary.GetStringValue("/Subtype", null);
				if(type != null)
				{
                    int index = Array.IndexOf(pdfPortfolioAttributeDefinitionString, type);                    
					// An unrecognised /Subtype gives an index of -1, which is returned as that
					// enum value.
					result = (PdfPortfolioAttributeDefinitionType) index;
				}
				return result;
			}
			set
			{
				// Negative values are rejected; a value beyond the array length throws
				// IndexOutOfRangeException.
				if(value < 0)
				{
					throw new System.ArgumentOutOfRangeException("Type", "Field type cannot be NoType or Unknown.");
				}
				
                string valString = pdfPortfolioAttributeDefinitionString[(int)value];
                dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName(valString);

            }
		}
		
		
		/// <summary>
		///		Gets and sets the attribute name. Required.
		/// </summary>
		public string Name
		{
			get
			{
				return dictionary.GetStringValue("/N", null);
			}
			set
			{
				if(value == null || value.Length == 0)
				{
					throw new System.ArgumentNullException("Name", "Name cannot be null or empty.");
				}
                dictionary[PdfNames.N] = new PdfCosString(value);
			}
		}
		
		
		/// <summary>
		///		Gets or sets the order that the attribute will appear in when the user creates a new attribute.
		/// </summary>
		public int Order
		{
			get
			{
				// Missing /O reads as 0, and missing /V or /E read as true.
				return dictionary.GetIntValue("/O", 0);
			}
			set
			{
				dictionary[PdfNames.O] = new PdfCosNumber(value);
			}
		}
		
		
		/// <summary>
		///		Gets or sets the attribute visibility to the user in the portfolio viewer.
		///		If true, the attribute is visible, if false then the attribute is hidden.
		/// </summary>
		public bool Visible
		{
			get
			{
				return dictionary.GetBoolValue("/V", true);
			}
			set
			{
				dictionary[PdfNames.V] = new PdfCosBoolean(value);
			}
		}
		
		
		/// <summary>
		///		Gets or sets whether the user can edit the attributes value.
		///		If true the attribute value is editable, if false the attribute value
		///		cannot be modified by the user.
		/// </summary>
		public bool Editable
		{
			get
			{
				return dictionary.GetBoolValue("/E", true);
			}
			set
			{
				dictionary[PdfNames.E] = new PdfCosBoolean(value);
			}
		}
	}
}
