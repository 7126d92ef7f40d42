namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Pomocný model pro autofill subjektu
    /// </summary>
    public class SubjectExternalSystemData
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Ičo
        /// </summary>
        public string Cin { get; set; }
        /// <summary>
        /// Daňově identifikační číslo
        /// </summary>
        public string Tin { get; set; }
        /// <summary>
        /// Dič
        /// </summary>
        public string Vatin { get; set; }
        /// <summary>
        /// Název
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Ulice
        /// </summary>
        public string Street { get; set; }
        /// <summary>
        /// Číslo popisné
        /// </summary>
        public string StreetNumber { get; set; }
        /// <summary>
        /// PSČ
        /// </summary>
        public string PostalCode { get; set; }
        /// <summary>
        /// Město
        /// </summary>
        public string Municipality { get; set; }

        /// <summary>
        /// This returns Name, so a record without a name displays as null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
