/*
 * Currency record whose display text, shared by CodeWithName and ToString, is computed from Code
 * and Name.
 */
using System.Runtime.Serialization;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using SQLite;

namespace Pohoda.Core.DataModels
{
    public class Currency : DataMemberWithGuid
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string Symbol { get; set; }

        /// <summary>
        /// Neither stored in the table nor serialized. It is recomputed on each read by joining the
        /// non-blank parts of Code and Name with " - ".
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public string CodeWithName
        {
            get
            {
                return Enumerables.Create(Code, Name).WhereNotNullOrWhitespace().JoinStringsWith(" - ");
            }
        }

        public override string ToString()
        {
            return CodeWithName;
        }
    }
}
