/*
 * Abstract card-swipe request base that adds nothing to RequestDataBase.
 */
namespace Velsara.Terminals.Models.Datas.EcrProtocol.Request
{
	internal abstract class CardSwipeRequestData : RequestDataBase
	{
	}
}
