/*
 * Abstract base that lets each subclass choose which price an item template or a
 * registration-number row brings onto a document. It is registered in IoC as a singleton with its
 * interfaces.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.ItemTemplatePriceServices
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class ItemTemplatePriceDocumentService : IItemTemplatePriceDocumentService
    {
        public abstract decimal GetItemTemplatePrice(ItemTemplate itemTemplate);

        public abstract decimal GetRegistrationNumberPrice(RegistrationNumberTransferGridRow registrationNumber);

    }
}
