/*
 * Nexo payment request: the base header with category Payment, then a PaymentRequest body built
 * from the purchase data.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Enums.Sunmi;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.Datas.NexoProtocol;

namespace Velsara.Terminals.Models.Requests.Nexo
{
	internal class NexoPurchaseRequest : NexoRequestBase, INexoRequest
	{
		private IPurchaseTerminalData Data { get; }

		internal NexoPurchaseRequest(IPurchaseTerminalData data)
			: base(SunmiMessageCategoryEnum.Payment)
		{
			Data = data;
		}

		/// <summary>
		/// Built anew from Data on each read, so serialization uses the data as it is at that
		/// moment.
		/// </summary>
		[JsonProperty("PaymentRequest", Order = 2)]
		internal NexoPaymentRequest PaymentRequest => new NexoPaymentRequest(Data);
	}
}
