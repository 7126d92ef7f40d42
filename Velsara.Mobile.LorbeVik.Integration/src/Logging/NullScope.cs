using System;
using System.Runtime.CompilerServices;

namespace Velsara.Mobile.LorbeVik.Integration.Logging
{
	/// <summary>
	/// This class enables silent logging without creating new scopes in logger.
	/// </summary>
	internal sealed class NullScope : IDisposable
	{
		public void Dispose()
		{
		}
	}
}
