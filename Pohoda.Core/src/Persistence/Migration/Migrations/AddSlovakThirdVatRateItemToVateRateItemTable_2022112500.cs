/*
 * Inserts a 'third' VatRateItem row with a 5% rate, but only for non-Czech locales and only if no
 * row with that Key is present yet.
 */
using System;
using Velsara.Common.Migration;
using Pohoda.Core.Util;


namespace Pohoda.Core.Persistence.Migration.Migrations {

   [DatabaseMigration(2022112500)]
   public class AddSlovakThirdVatRateItemToVateRateItemTable_2022112500 : DatabaseMigrationBase {

      private const string ExistThirdVatRateItem = "SELECT EXISTS(SELECT * FROM VatRateItem where Key = 'third')";

      /// <summary>
      /// This is a field initializer, so the ModifiedDate ticks are taken when the migration object
      /// is constructed, not when Up runs; both timestamps are stored as UTC tick counts.
      /// </summary>
      private string InsertThirdVatRateItem = string.Format(
                                                            "INSERT INTO VatRateItem ([ValidFrom],[VatSort],[VatTariff],[Coefficient],[Key],[VALUE],[ModifiedDate])" +
                                                            " VALUES ('{0}', '3', '5.0', '0.0476190476', 'third', '5%', '{1}')",
                                                            AppFeatureDetection.ThirdVatRateForSlovakValidityDate.UtcTicks,
                                                            DateTimeOffset.UtcNow.Ticks);

      public override void Up() {

         if (ApplicationLocale.IsCzech) {
            return;
         }

         // The EXISTS check stops a rerun from inserting a second 'third' row.
         if (Connection.ExecuteScalar<bool>(ExistThirdVatRateItem)) {
            return;
         }

         Connection.Execute(InsertThirdVatRateItem);
      }

   }

}
