/*
 * Invokes a method through reflection, awaits the task it returns and reads the task's Result
 * property through reflection.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Velsara.Common.Extensions
{
    public static class MethodInfoExtensions
    {
        /// <summary>
        /// Credit to https://codereview.stackexchange.com/questions/176048/invoking-an-async-method-using-reflection for the method.
        /// </summary>
        public static async Task<object?> InvokeAsync(this MethodInfo methodInfo, object obj, object[] parameters)
        {
            // If the method throws before returning its task, the exception arrives wrapped in
            // TargetInvocationException; a faulted task rethrows its exception as is.
            var task = (Task)methodInfo.Invoke(obj, parameters);
            await task.ConfigureAwait(false);

            // A task type without a Result property gives null.
            return task.GetType().GetProperty("Result")?.GetValue(task);
        }
    }
}
