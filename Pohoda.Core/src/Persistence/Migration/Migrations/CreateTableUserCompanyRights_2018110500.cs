/*
 * Creates the UserCompanyRights table when it does not exist yet.
 */
using Velsara.Common.Migration;
using System;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    [DatabaseMigration(2018110500)]
    public class CreateTableUserCompanyRights_2018110500 : DatabaseMigrationBase
    {
        /// <summary>
        /// Guid is the only key. UserGuid and CompanyGuid carry no uniqueness constraint, and the
        /// two access flags are stored as integers.
        /// </summary>
        const string UserCompanyRightsCreateTableScript =
"CREATE TABLE \"UserCompanyRights\" (\r\n\"UserGuid\" varchar(36) ,\r\n\"CompanyGuid\" varchar(36) ,\r\n\"HasAccessToDashboard\" integer ,\r\n\"HasAccessToDocumentsOfOtherUsers\" integer ,\r\n\"ModifiedDateOfRights\" bigint ,\r\n\"Guid\" varchar(36) primary key not null )";

        public override void Up()
        {
            CreateTableIfNotExists("UserCompanyRights", UserCompanyRightsCreateTableScript);
        }
    }
}
