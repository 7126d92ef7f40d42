/*
 * Generates received orders from templates using the base behaviour unchanged, so no template link
 * is stored on the order.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.Services.DocumentTemplateGeneratorServices
{
    public class ReceivedOrderTemplateGeneratorService
        : DocumentTemplateGeneratorServiceBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderFactory, ReceivedOrderNumericalSeries>
    {
    }
}
