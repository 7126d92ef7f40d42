/*
 * Concrete normal purchase request that adds nothing to the shared purchase fields.
 */
namespace Velsara.Terminals.Models.Datas.BProtocol
{
	internal class NormalPurchaseData : NormalPurchaseDataBase
	{
	}
}
