/*
 * The registration number type of the item template together with a nullable quantity.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.DataModels
{
    public interface IRegistrationNumberTypeSupport
    {
        RegistrationNumberType ItemTemplateRegistrationNumberType { get; set; }

        decimal? Quantity { get; set; }
    }
}
