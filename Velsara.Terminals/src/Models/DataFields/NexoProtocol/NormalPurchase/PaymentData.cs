/*
 * JSON payment data whose PaymentType always serializes as the constant "Normal".
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.DataFields.NexoProtocol.NormalPurchase
{
	public class PaymentData
	{
		public const string PaymentTypeConst = "Normal";

		[JsonProperty]
		public string PaymentType => PaymentTypeConst;
	}
}
