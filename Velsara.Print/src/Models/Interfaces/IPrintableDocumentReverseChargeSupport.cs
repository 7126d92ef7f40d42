/*
 * Marks a printable document that carries reverse-charge sum data.
 */
using Velsara.Print.DataTypes;

namespace Velsara.Print.Models.Interfaces
{
    public interface IPrintableDocumentReverseChargeSupport
    {
        SumItemWithReverseCharge SumItemWithReverseCharge { get; set; }
    }
}
