/*
 * Holds a street name and a building number as two separate strings.
 */
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Util
{
    public class StreetNumber
    {
        public string Street { get; set; }
        public string BuildingNumber { get; set; }
    }
}
