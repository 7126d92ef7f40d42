/*
 * Rewrites each AgendaFilter's SettingsJson from the ServiceStack.Text format to Newtonsoft.Json.
 * The settings are deserialized into the filter type resolved from the row's AgendaType, then
 * serialized again with the shared Newtonsoft settings and saved row by row.
 */
using MvvmCross;
using Newtonsoft.Json;
using Pohoda.Core.Filters;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using ServiceStack.Text;
using Velsara.Common.Migration;
using System.Linq;

namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022111600)]
   public sealed class MigrateFiltersToNewtonsoftJson_2022111600 : DatabaseMigrationBase {

      public override void Up() {
         // The resolver comes from the MvvmCross container, so it must be registered before
         // migrations run.
         var filterAgendaTypeResolver = Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>();

         // ToList loads all rows first, so the loop is not reading a live query while it updates
         // those same rows.
         foreach (var agendaFilter in Connection.Table<AgendaFilter>().ToList()) {
            var filterAgendaType = filterAgendaTypeResolver.GetAgendaFilterTypeByAgendaType(agendaFilter.AgendaType);
            var serviceStackJsonObject = ServiceStack.Text.JsonSerializer.DeserializeFromString(agendaFilter.SettingsJson, filterAgendaType);

            agendaFilter.SettingsJson = JsonConvert.SerializeObject(serviceStackJsonObject, NewtonsoftJsonSerializerSettings.Settings);
            Connection.Update(agendaFilter);
         }
      }
   }
}
