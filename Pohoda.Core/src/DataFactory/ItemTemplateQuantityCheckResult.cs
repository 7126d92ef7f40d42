/*
 * Carries the outcome of a quantity check against item templates. It holds a sufficiency flag plus
 * templates and registration numbers keyed by Guid.
 */
using Pohoda.Core.DataModels;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Třída <c>ItemTemplateQuantityCheckResult</c> reprezentuje výsledek kontroly množství faktury
    /// vůči šablonám položek
    ///</summary>        
    public class ItemTemplateQuantityCheckResult
    {
        public bool IsSufficientQuantity { get; }

        public Dictionary<Guid, ItemTemplate> ItemTemplates { get; }

        public Dictionary<Guid, RegistrationNumber> RegistrationNumbers { get; }

        public ItemTemplateQuantityCheckResult(bool isSufficientQuantity, Dictionary<Guid, ItemTemplate> itemTemplates = null, Dictionary<Guid, RegistrationNumber> registrationNumbers = null)
        {
            IsSufficientQuantity = isSufficientQuantity;
            // Null arguments are replaced with empty dictionaries, so neither property is ever
            // null. For example, new ItemTemplateQuantityCheckResult(false) yields two empty maps.
            ItemTemplates = itemTemplates ?? new Dictionary<Guid, ItemTemplate>();
            RegistrationNumbers = registrationNumbers ?? new Dictionary<Guid, RegistrationNumber>();
        }
    }
}
