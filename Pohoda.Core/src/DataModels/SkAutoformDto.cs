using System.Runtime.Serialization;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Model představuje DTO (Data Transfer Object) jako pomocný model pro deserializaci autofomu
    /// </summary>
    [DataContract]
    public class SkAutoformDto
    {
        /// <summary>
        /// Id
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// IČO
        /// </summary>
        [DataMember]
        public string Cin { get; set; }

        /// <summary>
        /// Daňové IČO
        /// </summary>
        [DataMember]
        public string Tin { get; set; }

        /// <summary>
        /// DIČ
        /// </summary>
        [DataMember]
        public string Vatin { get; set; }

        /// <summary>
        /// Název firmy
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Ulice
        /// </summary>
        [DataMember]
        public string Street { get; set; }

        /// <summary>
        /// Číslo popisné
        /// </summary>
        [DataMember(Name = "Street_number")]
        public string StreetNumber { get; set; }

        /// <summary>
        /// PSČ
        /// </summary>
        [DataMember(Name = "Postal_code")]
        public string PostalCode { get; set; }

        /// <summary>
        ///  Město
        /// </summary>
        [DataMember]
        public string Municipality { get; set; }
    }
}
