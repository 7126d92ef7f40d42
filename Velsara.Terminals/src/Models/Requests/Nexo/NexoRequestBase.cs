/*
 * Common base for Nexo requests that stores the message category and serializes a MessageHeader
 * built from it ahead of the subclass body, as the Order values 1 and 2 arrange.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Enums.Sunmi;
using Velsara.Terminals.Models.Headers.Nexo;
using System.Collections.Generic;

namespace Velsara.Terminals.Models.Requests.Nexo
{
	internal abstract class NexoRequestBase : IRequest
	{
		[JsonProperty("MessageHeader", Order = 1)]
		internal NexoMessageHeader SunmiMessageHeader => new NexoMessageHeader(SunmiMessageCategory);

		/// <summary>
		/// Kept out of the JSON; it only feeds the header.
		/// </summary>
		[JsonIgnore]
		internal SunmiMessageCategoryEnum SunmiMessageCategory { get; }

		protected NexoRequestBase(SunmiMessageCategoryEnum sunmiMessageCategoryEnum)
		{
			SunmiMessageCategory = sunmiMessageCategoryEnum;
		}

		public List<string> LogMessage { get; set; }
	}
}
