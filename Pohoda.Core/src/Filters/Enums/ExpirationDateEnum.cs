using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.Filters.Enums
{
    /// <summary>
    /// Enum, který značí, jestli filtrovat doklad podle toho, 
    /// jestli doklad má definovánou splatnost, nebo doklad není
    /// definována splatnost dokladu, nebo uživatel nemá zájem
    /// filtrovat doklad podle toho, jestli doklad má splatnost
    /// definovánu 
    /// </summary>
    public enum ExpirationDateEnum
    {
        [Display(ResourceType = typeof(SharedStrings), Name = "NotSelected")]
        EmptyValue = 0,
        /// <summary>
        /// Only documents that have no due date.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "WithoutExpirationDate")]
        WithoutExpirationDate = 1,
        /// <summary>
        /// Only documents that have a due date.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "WithExpirationDate")]
        WithExpirationDate = 2
    }
}
