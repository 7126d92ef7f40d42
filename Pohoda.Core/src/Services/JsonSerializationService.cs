/*
 * Configures ServiceStack.Text globally and wraps its string serialization. SetupSettings changes
 * static JsConfig state, so it has to run before other code relies on these formats. After it
 * runs, dates are read as UTC and written as ISO 8601, and the listed enums are written as
 * numbers. Type names embedded in JSON are then resolved only through the fixed name table.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Api.CompanyInfo.Dto;
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Util;
using ServiceStack.Text;
using Velsara.eKasa.DataModels.Enums;
using Velsara.Terminals.Enums;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class JsonSerializationService : IJsonSerializationService
    {
        /// <summary>
        /// Only these two names resolve to a type when ServiceStack asks the type finder.
        /// </summary>
        private static readonly Dictionary<string, System.Type> TypeMapping = new Dictionary<string, System.Type>
        {
            { "AgendaRecordLimitWarningInfo", typeof(AgendaRecordLimitWarningInfoDto) },
            { "AdditionalInfo", typeof(AdditionalInfoDto) }
        };

        public void SetupSettings()
        {
            JsConfig.AssumeUtc = true;
            JsConfig.DateHandler = DateHandler.ISO8601;
            JsConfig.TypeFinder = DetermineTypeByName;
            // The "D" format writes the enum's integer value, e.g. a member with value 2 is
            // written as "2" rather than as its name.
            JsConfig<ItemTemplateTypeEnum>.SerializeFn = x => x.ToString("D");
            JsConfig<OrderStatusEnum>.SerializeFn = x => x.ToString("D");
            JsConfig<IssueSlipStatusEnum>.SerializeFn = x => x.ToString("D");
            JsConfig<PaymentTerminalStatusEnum>.SerializeFn = x => x.ToString("D");
            JsConfig<EkasaPrintErrorTypeEnum>.SerializeFn = x => x.ToString("D");
            // Allows any runtime type named in the payload to be used, without limits.
            JsConfig.AllowRuntimeType = _ => true;
        }

        private Type DetermineTypeByName(string name)
        {
            // An unknown name gives null rather than an exception.
            return TypeMapping.GetValueOrDefault(name);
        }

        public string SerializeToString<TValue>(TValue value)
        {
            return JsonSerializer.SerializeToString<TValue>(value);
        }

        public TResult DeserializeFromString<TResult>(string json)
        {
            return JsonSerializer.DeserializeFromString<TResult>(json);
        }
    }
}
