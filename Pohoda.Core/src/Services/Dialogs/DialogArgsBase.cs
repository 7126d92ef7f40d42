/*
 * Dialog arguments hold a task that callers can await; DialogCompleted resolves it with the given
 * flag, and TrySetResult ignores any later calls.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs
{
	public class DialogArgsBase
	{
		private readonly TaskCompletionSource<bool> dialogCompletedTaskCompletionSource;
		public Task<bool> DialogCompletedTask => dialogCompletedTaskCompletionSource.Task;

		public DialogArgsBase()
		{
			dialogCompletedTaskCompletionSource = new TaskCompletionSource<bool>();
		}

		public void DialogCompleted(bool isCompleted)
		{
			dialogCompletedTaskCompletionSource.TrySetResult(isCompleted);
		}
	}
}
