/*
 * A plain pair of a value and an info object with settable properties, plus static factories that
 * fill it in. The string-info factories return StringInfoOperationResult, whose info is a message
 * string.
 */
namespace Velsara.Common.Util
{
    public class OperationResult<TValue, TInfo>
    {
        public TValue Value { get; set; }

        public TInfo Info { get; set; }
    }

    public static class OperationResult
    {
        public static OperationResult<TValue, TInfo> Create<TValue, TInfo>(TValue value, TInfo info)
        {
            return new OperationResult<TValue, TInfo>
            {
                Value = value,
                Info = info,
            };
        }

        /// <summary>
        /// Without a message argument, Info stays null.
        /// </summary>
        public static StringInfoOperationResult<TValue> CreateWithStringInfo<TValue>(TValue value)
        {
            return new StringInfoOperationResult<TValue>
            {
                Value = value,
            };
        }

        public static StringInfoOperationResult<TValue> CreateWithStringInfo<TValue>(TValue value, string message)
        {
            return new StringInfoOperationResult<TValue>
            {
                Value = value,
                Info = message,
            };
        }
    }
}
