/*
 * Combo box entry that pairs a Country with its display Name, which ToString returns.
 */
using Pohoda.Core.DataModels.GeneralListItems;

namespace Pohoda.Core.DataTypes
{
    public class CountryComboItem
    {
        public Country Country { get; set; }

        public string Name { get; set; }

        public override string ToString() => Name;
    }
}
