/*
 * Payload for OnGlobalLogoutError when Disconnect catches an exception, carrying that exception
 * and the logout error message unchanged.
 */
using IdentityModel.OidcClient;
using System;

namespace Velsara.Mobile.LorbeVik.Integration.Events
{
	public sealed class LorbeVikGlobalLogoutErrorContext : LorbeVikGlobalErrorBase
	{
		public LorbeVikGlobalLogoutErrorContext(Exception exception, string errorMessage)
			: base(exception, errorMessage)
		{
		}
	}
}
