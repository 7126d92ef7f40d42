using Pohoda.Core.DataModels.Rights;
using SQLite;
using Velsara.Common.Constants.Enums;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels
{
    public class UserInfo : DataMemberWithGuid
    {
        /// <summary>
        /// Uživatelské jméno
        /// </summary>
        [StringLength(254, MinimumLength = 0)]
        public string UserName { get; set; }

        /// <summary>
        /// Celé jméno
        /// </summary>
        [StringLength(100, MinimumLength = 0)]
        public string FullName { get; set; }

        /// <summary>
        /// Titul uživatele
        /// </summary>
        [StringLength(32, MinimumLength = 0)]
        public string JobTitle { get; set; }

        /// <summary>
        /// Výchozí GUID pokladny
        /// </summary>
        [StringLength(100, MinimumLength = 0)]
        public Guid? DefaultCashRegisterGuid { get; set; }

        /// <summary>
        /// Odsouhlaseno s novými podmínkami licencí
        /// </summary>
        [StringLength(100, MinimumLength = 0)]
        public bool AgreedWithNewLicenceTerms { get; set; }

        /// <summary>
        /// Výchozí GUID střediska
        /// </summary>
        public Guid? DefaultCentreGuid { get; set; }

        /// <summary>
        /// Výchozí GUID činnosti
        /// </summary>
        public Guid? DefaultActivityGuid { get; set; }

        /// <summary>
        /// Výchozí guid cenové hladiny
        /// </summary>
        public Guid? DefaultSellingPriceGuid { get; set; }

        /// <summary>
        /// Výchozí Agenda uzivatele
        /// </summary>
        public DefaultAgendaEnum DefaultAgenda { get; set; }
        /// <summary>
        /// Práva k firmám
        /// </summary>
        [Ignore]
        public UserCompanyRights UserCompanyRights { get; set; }

        /// <summary>
        /// The full name is preferred, and the user name is used when it is blank or whitespace.
        /// The result may be null if both are missing.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(FullName))
            {
                return FullName;
            }

            return UserName;
        }
    }
}
